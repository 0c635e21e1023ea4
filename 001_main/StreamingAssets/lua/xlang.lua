-- The language table of the UI (UILangManager.SetLua names this module).
return {}
