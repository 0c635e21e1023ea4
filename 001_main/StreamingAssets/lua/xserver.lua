-- Server settings; LuaManager sets mode before Main runs.
return { mode = 0 }
