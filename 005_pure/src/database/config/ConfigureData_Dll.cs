/*
 * Asset-held game settings: movement and bullet smoothing, speed limits, a logic frame rate, and
 * tables of currency themes, color platters and properties. Init loads each table into its static
 * registry, then publishes this object as the ticker's config.
 */
using pure.utils.color;
using UnityEngine;

namespace pure.database.config
{
    public abstract class ConfigureData_Dll : ScriptableObject
    {
        public float moveSmooth = 0.06f;
        public float maxSpeed = 100;
        public float bulletSmooth = 0.06f;
        public float bulletMaxSpeed = 300f;
        public int logicFrameRate = 100;
        public ProtoVerion_Dll protoVer;
        public CurrencyTheme[] resourceTheme;
        public ColorPlatter[] colorPlatters;
        public PropertyData[] properties;

        public void Init()
        {
            CurrencyTheme.Init(resourceTheme);
            ColorUtils.InitPlatters(colorPlatters);
            PropertyData.Init(properties);
            pure.ticker.GameTicker.config = this;
        }
    }
}
