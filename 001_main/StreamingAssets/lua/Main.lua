-- The Lua entry: LuaManager.Start requires "Main" and calls main(); the SDK login step then
-- answers "startLogin", which opens the login view.
local Main = {}

function Main.main()
	print("Main.main")
	CS.pure.native.NativeManager.AddHandler("startLogin", function(args)
		print("startLogin: open LoginView")
		CS.game.mediator.PanelManager.Open("LoginView")
	end)
end

function Main.onLevelWasLoaded()
end

function Main.onApplicationQuit()
end

return Main
