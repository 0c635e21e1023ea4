/*
 * Declares drop data marked CSharpCallLua, holding ids, text, prefab, start and end points, timing
 * and pick checks. It also declares a curve that plays one drop for an entity as an IEnumerator.
 */
namespace game.ai.entity
{
    using System.Collections;
    using UnityEngine;
    using XLua;


    [CSharpCallLua]
    public interface IDropData
    {
        long id { get; }

        long dropper { get; }

        string color { get; }

        string text { get;  }

        string prefab { get;  }

        Vector3 src { get;  }

        Vector3 dst { get;  }

        double begtime { get; }

        float duetime { get; }

        int dropType { get; }
        bool canPick(long entity);

        bool isPicked();
    }

    public interface IDropCurve
    {

        IEnumerator Drop(IModelEntity en, IDropData s);


    }

}
