/*
 * Disposable login bar for error text, error codes and loaded-of-total progress. SetKeep returns a
 * bar, so calls can chain.
 */
using System;

namespace game.entry
{
    public interface ILoginBar : IDisposable
    {
        /// <summary>
        /// Bar是否被保留
        /// </summary>
        ILoginBar SetKeep(bool val);
        void ShowError(string err);
        void ShowErrorCode(int code);
        void SetProgress(float loaded, float total);
    }
}
