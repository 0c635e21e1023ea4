/*
 * String keys of the extra scene-tree nodes. Each value matches the Tree attribute of a node
 * class, for example "scene:showHideHud" on SceneAct_HudShowHide.
 */
namespace dl.ai.scene
{
    public static class ExtraSceneCompType
    {
	    public const string FIELD				= "scene:con_fieldNumber";
		
	    public const string PLAYOFFSETBULLET	= "scene:playOffsetBullet";
        
	    public const string SHOWHIDE_HUD		= "scene:showHideHud";
	    
	    public const string REMOVE_SHADOW		= "scene:removeShadow";
	    
	    public const string NPC_CLOSEPANEL      = "scene:npcClosePanel";

	    public const string PLOT_ANNOUNCE       = "scene:plotAnnounce";

	    public const string PLAY_SKELETONANIMATION= "scene:playSkeletonAnimation";
    }
}
