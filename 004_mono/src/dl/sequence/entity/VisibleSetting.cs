using System;

namespace dl.sequence.entity
{
	/// <summary>
	/// Flags can combine. Shield and Hide are set and cleared independently, by player count and by
	/// pet setting.
	/// </summary>
	[Flags]
	public enum VisibleSetting
	{
		/// <summary>
		/// 固定为隐身状态
		/// </summary>
		Shield = 0x01,

		/// <summary>
		/// 暂时性表现一下隐身效果
		/// </summary>
		Hide    = 0x02
	}
}
