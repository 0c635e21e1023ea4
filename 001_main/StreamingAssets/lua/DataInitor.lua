-- Data start of the login (LoginNode_InitData calls init).
local DataInitor = {}

function DataInitor.init()
	print("[lua] DataInitor.init")
end

return DataInitor
