/*
 * Wraps a native rectangle packer called through P/Invoke, together with the two plain structs
 * exchanged with it. A CppRectPack owns one native handle from construction until Dispose or
 * finalization. Each later native call is guarded by a check of that handle, and once the handle
 * is cleared the call does nothing, returns a default or throws. Callers fill TextureArea entries
 * with sizes and ids, can sort them with the static comparers, and then pass them to Pack as a
 * pinned pointer. Packed extents come back through GetPackedSize, and IntRect carries single
 * rectangles for Remove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using pure.utils.mathTools;

namespace pure.utils.atlaspack{
	/// <summary>
	/// Integer rectangle. The implicit conversion from TextureArea copies position and size and
	/// drops id and status.
	/// </summary>
	public struct IntRect{
		public int x;
		public int y;
		public int width;
		public int height;

		public IntRect (int x = 0, int y = 0, int w = 0,
						int h = 0){
			this.x = x;
			this.y = y;
			this.width = w;
			this.height = h;
		}

		public static implicit operator IntRect(TextureArea v) {
			return new IntRect(v.x, v.y, v.width, v.height);
		}

		public override int GetHashCode ()
		{
			// Mixes the four fields with shifts and XOR, so equal rectangles always hash equal but
			// distinct ones can collide: IntRect(4,0,0,0) and IntRect(0,16,0,0) both hash to 4,
			// because 16 >> 2 is 4.
			return this.x.GetHashCode() ^ (this.width.GetHashCode() << 2) 
			^ (this.y.GetHashCode() >> 2) ^ (this.height.GetHashCode() >> 1);
		}

		public override bool Equals (object other)
		{
			// A boxed TextureArea is not an IntRect, so comparing against one returns false even
			// when the coordinates match.
			if (!(other is IntRect)) {
				return false;
			}
			IntRect intRect = (IntRect)other;
			return this.x == intRect.x && this.y == intRect.y 
			&& this.width == intRect.width && this.height == intRect.height;
		}

		public override string ToString ()
		{
			return string.Format("int(x:{0}, y:{1}, w:{2}, h:{3})", new object[]
				{
					this.x.ToString(),
					this.y.ToString(),
					this.width.ToString(),
					this.height.ToString()
				});
		}
	}

	/// <summary>
	/// Passed to the native packer by pointer, so its field order and sizes set the memory layout
	/// that side reads (Status is int-backed). Reordering or adding fields changes that layout.
	/// </summary>
	public struct TextureArea{
		public int id;
		public Status status;
		public int x;
		public int y;
		public int width;
		public int height;

		/// <summary>
		/// Position starts at the origin and status at Nothing; only size and id come from the
		/// caller.
		/// </summary>
		public TextureArea(int w = 0, int h = 0, int id = 0){
			this.width = w;
			this.height = h;
			this.x = 0;
			this.y = 0;
			this.id = id;
			this.status = Status.Nothing;
		}


		public static implicit operator UnityEngine.Rect(TextureArea v) {
			return new UnityEngine.Rect(v.x, v.y, v.width, v.height);
		}

		public override string ToString ()
		{
			return string.Format("TA[ID:{0},X:{1},Y:{2},W:{3},H:{4}]", 
			                     new object[]{this.id, this.x, this.y, this.width, this.height});
		}

		public enum Status : int{
			Nothing,
			Done
		}
	}

	public class CppRectPack : IRectPack,IDisposable{
		[DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr rectpack_create(int width, int height, int padding);

		[DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int rectpack_delete(IntPtr ptr);


		[DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int rectpack_reset(IntPtr ptr, int width, int height, int padding);

		[DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int rectpack_clear(IntPtr ptr);

		[DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int rectpack_getpacksize(IntPtr ptr, ref int width, ref int height);

		[DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
		private static unsafe extern int rectpack_pack(IntPtr ptr,TextureArea* infos, ref int size);

		[DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int rectpack_removeblock(IntPtr ptr, ref IntRect rect);

		[DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int rectpack_setmethod(IntPtr ptr,int method);

		[DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int rectpack_getcount(IntPtr ptr);

		private class CompareH:IComparer<TextureArea>{
			public int Compare(TextureArea x, TextureArea y)
			{
				// Never returns 0. An entry whose height is less than or equal to the other's
				// sorts after it, which gives tallest-first order: for heights 3 and 5,
				// Compare(3,5) is 1, so 5 comes first.
				if (x.height <= y.height)
					return 1;
				return -1;
			}
		}
		private class CompareW:IComparer<TextureArea>{
			public int Compare(TextureArea x, TextureArea y)
			{
				// Same scheme on width, giving widest-first order.
				if (x.width <= y.width)
					return 1;
				return -1;
			}
		}
		public static IComparer<TextureArea> SortByHeight = new CompareH();
		public static IComparer<TextureArea> SortByWidth  = new CompareW();

		/// <summary>
		/// YFirst selects the height comparer; every other method value selects the width comparer.
		/// </summary>
		public static IComparer<TextureArea> GetComparer(RectPackMethod method){
			return method == RectPackMethod.YFirst ? SortByHeight : SortByWidth;
		}

		public static void Sort(List<TextureArea> list,RectPackMethod mode){
			list.Sort(
				mode == RectPackMethod.YFirst ? SortByHeight : SortByWidth
				);
		}

		/// <summary>
		/// Sorts only the first size entries, and Array.Sort throws if size exceeds the array
		/// length.
		/// </summary>
		public static void Sort(TextureArea[] list,int size,RectPackMethod mode){
			IComparer<TextureArea> comparer = 
				mode == RectPackMethod.YFirst ? SortByHeight : SortByWidth;
			Array.Sort(list, 0, size, comparer);
		}

		public int width { get; private set;}
		public int height { get; private set;}

		/// <summary>
		/// Native packer handle. IntPtr.Zero means disposed, and the guarded members test it before
		/// calling native code.
		/// </summary>
		private IntPtr _ptr;
		private int _padding = 0;
		private RectPackMethod _method;

		public RectPackMethod method{
			get{return _method;}
			set{
				// The native side learns the method only through this setter, and only when the
				// value changes. The constructor sends none.
				if(_method != value){
					_method = value;
					if(_ptr != IntPtr.Zero)
						rectpack_setmethod(_ptr,(int)value);
				}
			}
		}

		public int count{
			get{
				if(_ptr == IntPtr.Zero)
					return 0;
				// Reports zero once disposed rather than raising an error.
				return rectpack_getcount(_ptr);
			}
		}

		public CppRectPack(int w, int h,int p = 0)
		{ 
			// The returned handle is not checked here. Width, height and padding are cached so the
			// Reset overloads can reuse whichever values they are not given.
			_ptr = rectpack_create(w,h,p);
			_padding = p;
			width = w;
			height = h;
		}

		public void Clear(){
			if(_ptr == IntPtr.Zero)
				return;
			rectpack_clear(_ptr);
		}

		public void Reset(int w,int h){Reset(w,h,_padding);}
		public void Reset(int pad){Reset(width,height,pad);}
		public void Reset(int w,int h,int pad){
			// After disposal Reset does nothing, and the cached size and padding stay as they
			// were.
			if(_ptr != IntPtr.Zero){
				rectpack_reset(_ptr,w,h,pad);
				width = w;
				height = h;
				_padding = pad;
			}
		}

		public bool Pack(TextureArea[] image){
			return Pack(image, image.Length);
		}

		public unsafe bool Pack(TextureArea* image, int size){
			if(_ptr == IntPtr.Zero)
				throw new Exception("CppRectPack is disposed");

			// An empty batch returns false without a native call. Size goes by ref, and any value
			// the native side writes back is discarded.
			if(size == 0 ) return false;
			int ret = rectpack_pack(_ptr,image, ref size);
			// A native result of -1 throws, 1 means true, and any other value means false.
			if(ret == -1)
				throw new Exception("CppRectPack pack error");
			return ret == 1;
		}
		public unsafe bool Pack(TextureArea[] image, int size){
			// fixed pins the array only for the duration of the native call. The native side gets
			// just a pointer and a count, so size must not exceed image.Length.
			fixed(TextureArea* arrPtr = image){
				return Pack(arrPtr, size);
			}
		}
		public bool Remove(IntRect rect,out IntRect merge){
			// When disposed, merge echoes the input. Otherwise merge holds rect as the by-ref
			// native call leaves it. The native return value is ignored, so true only means the
			// handle was live.
			merge = rect;
			if(_ptr == IntPtr.Zero)
				return false;

			rectpack_removeblock(_ptr,ref rect);
			merge = rect;
			return true;
		}

		public bool GetPackedSize(out int w, out int h){
			// Outputs are zeroed first, so a disposed packer reports 0x0 together with false.
			w = 0;h = 0;
			if(_ptr == IntPtr.Zero)
				return false;

			rectpack_getpacksize(_ptr,ref w,ref h);
			return true;
		}

		public bool GetPowerPackSize(out int w, out int h){
			// When disposed this returns false with zeros; otherwise both sides are passed through
			// GetNextPow.
			if(GetPackedSize(out w, out h) == false)
				return false;
			w = w.GetNextPow();
			h = h.GetNextPow();
			return true;
		}

		private void dispose(){
			// Clearing the handle makes this idempotent, so Dispose followed by the finalizer, or
			// Dispose called twice, deletes the native object once.
			if(_ptr != IntPtr.Zero){
				rectpack_delete(_ptr);
				_ptr = IntPtr.Zero;
			}
		}

		~CppRectPack() { dispose(); }

		public void Dispose(){
			dispose();
			// The native object is already deleted, so the finalizer is skipped.
			GC.SuppressFinalize(this);
		}
	}
}
