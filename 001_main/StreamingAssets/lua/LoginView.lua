-- The login view's Lua side.
local LoginView = {}

function LoginView.onShow(self, view, go)
	print("[lua] LoginView shown: " .. go.name)
end

return LoginView
