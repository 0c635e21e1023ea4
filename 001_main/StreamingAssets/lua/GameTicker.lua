-- The Lua side of the frame ticker: LuaManager.Start ticks updateNow(now) every frame.
local GameTicker = {}

function GameTicker.updateNow(now)
	GameTicker.now = now
end

return GameTicker
