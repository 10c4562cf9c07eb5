using System;

namespace Shared.Classes
{
    /// <summary>
    /// Standard function delegate
    /// </summary>
    public delegate void Func();

    /// <summary>
    /// Function that accepts an in Parameter
    /// </summary>
    public delegate void FuncIn<in T>(T value);

    /// <summary>
    /// Function that accepts 2 in parameter
    /// </summary>
    public delegate void FuncIn<in T1, in T2>(T1 value1, T2 value2);

    /// <summary>
    /// Function that accepts 3 in parameter
    /// </summary>
    public delegate void FuncIn<in T1, in T2, in T3>(T1 value1, T2 value2, T3 value3);


    /// <summary>
    /// Function that accepts an out parameter
    /// </summary>
    public delegate TResult FuncOut<out TResult, in T>(T value);

    /// <summary>
    /// Function that accepts 2 out parameter
    /// </summary>
    public delegate TResult FuncOut<out TResult, in T1, in T2>(T1 value1, T2 value2);
}
