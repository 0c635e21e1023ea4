using System;

namespace game.ai.firefx
{
    /// <summary>
    /// Registers a fire-fx node with the description the skill editor lists it under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class FireFxRegAttribute : Attribute
    {
        public string description { get; }

        public FireFxRegAttribute(string description)
        {
            this.description = description;
        }
    }

    /// <summary>
    /// Describes a fire-fx node; D is the text the skill editor shows for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class FirefxAttribute : Attribute
    {
        public string D { get; set; }
    }
}
