/*
 * Base tree node types for panel settings. Component settings add the show and hide phases and a
 * factory method that builds the matching mediator component.
 */
using pure.database.structure.tree;

using game.mediator.interfaces;
using pure.assetdb;

namespace game.mediator.setting
{
    public abstract class PanelTreeCore : RuntimeTreeArray<PanelTreeCore>
    {
      
    }
    public abstract class PanelCompCore : PanelTreeCore
    {
        public abstract IMediatorComponent Create(MediatorCore mediator);

        public enums.ShowHidePhase showPhase;
        public enums.ShowHidePhase hidePhase;
    }
}
