using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace MelnoNo.Shared.MatrixMath.usingDouble {
  /// <summary>
  /// A matrix expression: evaluated element by element (Eval) or compiled to IL in two passes
  /// (the first pass checks sizes and reserves index variables, the second emits code).
  /// </summary>
  public abstract class Expr {
    public abstract void Compile(ILGenerator g,CompilerContext cc);
    public abstract double Eval(int i, int j);
    public abstract OpSize Size { get; }
  }

  /// <summary>
  /// State of a compilation: the pass, and the index variables (0 = row, 1 = column, then those
  /// that operators reserve), each naming the IL local that holds it.
  /// </summary>
  public class CompilerContext {
    private bool firstPass = true;
    private readonly List<int> indexVariables = new List<int> { 0, 1 };

    public bool IsFirstPass() {
      return firstPass;
    }

    /// <summary>
    /// Declares one int local per index variable and starts the second pass.
    /// </summary>
    public void EndFirstPass(ILGenerator g) {
      for (int n = 0; n < indexVariables.Count; n++) {
        indexVariables[n] = g.DeclareLocal(typeof(int)).LocalIndex;
      }
      firstPass = false;
    }

    public int AllocIndexVariable() {
      indexVariables.Add(indexVariables.Count);
      return indexVariables.Count - 1;
    }

    public int GetIndexVariable(int n) {
      return indexVariables[n];
    }

    public void SetIndexVariable(int n, int local) {
      indexVariables[n] = local;
    }
  }

  /// <summary>
  /// The sizes of two operands do not fit together.
  /// </summary>
  public class SizeMismatchException : Exception {
    public SizeMismatchException(string message) : base(message) {
    }
  }
}
