-- The protocol versions of the config data: ConfigureData.protoVer.Init calls init(protoVer).
local protov = {}

function protov.init(setting)
	protov.version = setting.version
end

return protov
