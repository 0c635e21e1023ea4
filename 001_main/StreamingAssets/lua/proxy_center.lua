-- The game server's messages: LuaServer.Init casts this module; LuaServer.Tick hands it each change
-- of the link (setConnected) and each frame that arrived (parse: code, requestKey and payload,
-- big-endian). Once connected it says hello, which the game server answers.
local proxy_center = {}

function proxy_center:setConnected(val)
	print("proxy_center.setConnected", val)
	if val then
		CS.pure.net.socket.LuaServer.Send(1, 1, "hello", false)
	end
end

function proxy_center:parse(data)
	local code, requestKey, at = string.unpack(">I2i4", data)
	print("proxy_center.parse", code, requestKey, data:sub(at))
end

return proxy_center
