/*
 * A reader that loads a file, reports progress and calls back when done, plus a runner with Enter.
 */
using System;

namespace pure.lua
{
    internal interface ILuaReader
    {
        void ReadFile(Action onComplete);

        float progress { get; }
    }

    public interface ILuaRunner
    {
        void Enter();
    }
}
