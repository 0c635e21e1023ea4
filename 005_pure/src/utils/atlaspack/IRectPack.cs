using System;

namespace pure.utils.atlaspack
{
    /// <summary>
    /// 矩形打包器的接口定义，提供纹理矩形区域的打包功能
    /// 继承IDisposable接口以确保资源正确释放
    /// </summary>
    public interface IRectPack : IDisposable
    {
        /// <summary>
        /// 清空打包器中已有的所有打包记录
        /// </summary>
        void Clear();

        /// <summary>
        /// 重置打包器的尺寸大小
        /// </summary>
        /// <param name="w">新的宽度尺寸</param>
        /// <param name="h">新的高度尺寸</param>
        void Reset(int w, int h);

        /// <summary>
        /// 使用相同的填充值重置打包器
        /// </summary>
        /// <param name="pad">填充像素值</param>
        void Reset(int pad);

        /// <summary>
        /// 重置打包器的尺寸并设置填充
        /// </summary>
        /// <param name="w">新的宽度尺寸</param>
        /// <param name="h">新的高度尺寸</param>
        /// <param name="pad">填充像素值</param>
        void Reset(int w, int h, int pad);

        /// <summary>
        /// 将数组中的纹理区域打包
        /// </summary>
        /// <param name="image">要打包的纹理区域数组</param>
        /// <returns>true表示打包成功，false表示失败</returns>
        bool Pack(TextureArea[] image);

        /// <summary>
        /// 将数组中的指定数量的纹理区域打包
        /// </summary>
        /// <param name="image">纹理区域数组</param>
        /// <param name="size">要打包的元素数量</param>
        /// <returns>true表示打包成功，false表示失败</returns>
        bool Pack(TextureArea[] image, int size);

        /// <summary>
        /// 将指针指向的纹理区域打包
        /// </summary>
        /// <param name="image">纹理区域指针</param>
        /// <param name="size">要打包的元素数量</param>
        /// <returns>true表示打包成功，false表示失败</returns>
        unsafe bool Pack(TextureArea* image, int size);

        /// <summary>
        /// 将打包器中的矩形区域去除，允许重用此空间
        /// </summary>
        /// <param name="rect">要去除的矩形区域</param>
        /// <param name="merge">合并后的矩形区域</param>
        /// <returns>true表示成功去除，false表示失败</returns>
        bool Remove(IntRect rect, out IntRect merge);

        /// <summary>
        /// 获取已打包纹理的宽度和高度
        /// </summary>
        /// <param name="w">已打包图片的宽度</param>
        /// <param name="h">已打包图片的高度</param>
        /// <returns>true表示获取成功，false表示失败</returns>
        bool GetPackedSize(out int w, out int h);

        /// <summary>
        /// 获取已打包纹理的宽度和高度（2的次幂）
        /// </summary>
        /// <param name="w">下一个2的次幂尺寸的宽度</param>
        /// <param name="h">下一个2的次幂尺寸的高度</param>
        /// <returns>true表示获取成功，false表示失败</returns>
        bool GetPowerPackSize(out int w, out int h);

        /// <summary>
        /// 打包器预留的宽度（未打包纹理的宽度）
        /// </summary>
        int width { get; }

        /// <summary>
        /// 打包器预留的高度（未打包纹理的高度）
        /// </summary>
        int height { get; }

        /// <summary>
        /// 打包器使用的打包方法（优先顺序）
        /// </summary>
        RectPackMethod method { get; set; }

        /// <summary>
        /// 已打包纹理的个数
        /// </summary>
        int count { get; }
    }
}
