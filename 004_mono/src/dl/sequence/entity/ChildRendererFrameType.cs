/*
 * Flag enum: main frame and follow frame, which can be combined.
 */
using System;
using System.ComponentModel;

namespace dl.sequence.entity
{
	[Flags]
	public enum ChildRendererFrameType
	{
		[Description("主帧")]				MainFrame = 0x01,
		[Description("跟随帧")]				FollowFrame = 0x02,
	}
}
