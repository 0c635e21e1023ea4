/*
 * Compares AssetType values directly and hashes each one by its integer value.
 */
using System.Collections.Generic;

namespace pure.assetdb
{
	internal class AssetTypeComparer: IEqualityComparer<AssetType>
	{
		public bool Equals(AssetType x, AssetType y)
		{
			return x == y;
		}

		public int GetHashCode(AssetType obj)
		{
			return (int)obj;
		}
	}
}
