-- App properties set from C# (NativeManager.SetAppProperty: sdkInfo, configInfo).
return {}
