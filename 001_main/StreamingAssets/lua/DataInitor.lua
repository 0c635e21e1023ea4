-- Data start of the login (LoginNode_InitData calls init).
local DataInitor = {}

function DataInitor.init()
	print("DataInitor.init")
end

return DataInitor
