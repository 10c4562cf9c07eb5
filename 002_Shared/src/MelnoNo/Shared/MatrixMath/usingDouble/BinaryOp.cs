/*
 * Builds expression trees over double values that can either be evaluated directly or turned into
 * IL. Eval walks the tree for one element position (i, j). Compile emits stack code in two passes
 * through a CompilerContext. In the first pass, nodes only recurse into their children. Only the
 * second pass writes instructions: operands are pushed left then right, and each BinaryOp adds its
 * one arithmetic opcode. When sizes combine, a scalar may meet an operand of any size, but two
 * non-scalar operands must match.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace MelnoNo.Shared.MatrixMath.usingDouble {
  /// <summary>
  /// Pairs an interpreted operation with its IL opcode; Compile expects both operands already on
  /// the evaluation stack, with the left operand below the right.
  /// </summary>
  public abstract class BinaryOp {
    
    public abstract double Apply(double a,double b);
    public abstract void Compile(ILGenerator g);

  }

  public class Plus : BinaryOp {
    
    public override double Apply(double a,double b) {
      return a+b;
    }

    public override void Compile(ILGenerator g){
      g.Emit(OpCodes.Add);
    }
  }

  public class Minus : BinaryOp {
    public override double Apply(double a,double b) {
      return a-b;
    }

      public override void Compile(ILGenerator g){
      g.Emit(OpCodes.Sub);
    }

  }

  public class Times : BinaryOp {
    public override double Apply(double a,double b) {
      return a*b;
    }
      public override void Compile(ILGenerator g){
      g.Emit(OpCodes.Mul);
    }
  }

  public class Div : BinaryOp {
    public override double Apply(double a,double b) {
      return a/b;
    }
    public override void Compile(ILGenerator g){
      g.Emit(OpCodes.Div);
    }


  }


    public class LiteralExpr : Expr {
    private double thevalue;
     
    public LiteralExpr(double vv) {
      thevalue = vv;
    }


    public override void Compile(ILGenerator g,CompilerContext cc) {
      if (cc.IsFirstPass()) return;
      // The constant is pushed as a 32-bit float, so compiled code works in single precision and
      // the literal is rounded; for example, 0.1 becomes 0.100000001490116.
      g.Emit(OpCodes.Ldc_R4,(float)thevalue);
    }

    public override double Eval(int i, int j) {
      return thevalue;
    }

    public override OpSize Size {
      get { return OpSize.Scalar; }
    }
  }

    public class UnOpExpr : Expr {
    protected Expr e;

    public UnOpExpr(Expr ee) {
      e = ee;
    }

    public override double Eval(int i, int j) {
      return e.Eval(i,j);
    }

    public override OpSize Size {
      get { return e.Size; }
    }

    public override void Compile(ILGenerator g,CompilerContext cc) {
      e.Compile(g,cc);
    }
  }

  public abstract class BinaryOpExpr : Expr {
    protected Expr expr1,expr2;

    public BinaryOpExpr(Expr e1,Expr e2) {
      expr1 = e1;
      expr2 = e2;
    }
  }

  public class BinaryMemOpExpr : BinaryOpExpr {
    private BinaryOp oper;
    private OpSize size;

    public BinaryMemOpExpr(Expr e1,Expr e2,BinaryOp op) : base(e1,e2) {
      oper = op;

      OpSize s1 = expr1.Size;
      OpSize s2 = expr2.Size;

      // Example: a scalar with any size takes the other size, and two equal sizes keep that size.
      // Two different non-scalar sizes throw here, at construction, not at evaluation.
      if (s1 != s2 && s1 != OpSize.Scalar && s2 != OpSize.Scalar) {
        throw(new SizeMismatchException("Binary Memberwise Mismatch"));
      }

      size = (s1 == OpSize.Scalar ? s2 : s1);
    }

    public override void Compile(ILGenerator g,CompilerContext cc) {
      // Children are compiled on both passes so that their own first-pass work still happens. The
      // opcode is emitted only on the second pass, after both values are on the stack, so Minus
      // yields expr1 - expr2.
      expr1.Compile(g,cc);
      expr2.Compile(g,cc);
      if (cc.IsFirstPass()) return;
      oper.Compile(g);

    }

    public override double Eval(int i, int j) {
      return oper.Apply(expr1.Eval(i,j),expr2.Eval(i,j));
    }

    public override OpSize Size{
      get { return size; }
    }
  }



  public class FxExprOp : UnOpExpr {
    public enum FxType {Cos,Sin,Ln,Log};

    private FxType effx;

    public FxExprOp(Expr ee,FxType fx) : base(ee) {
      effx = fx;
    }

    public override void Compile(ILGenerator g,CompilerContext cc) {
      if (cc.IsFirstPass()) {
        e.Compile(g,cc);
        return;
      }

      MethodInfo mi = null;
      bool floatmode = true;

      switch (effx){
      case FxType.Cos:
        mi = typeof(Math).GetMethod("Cos");
        break;
      case FxType.Sin:
        mi = typeof(Math).GetMethod("Sin");
        break;
      case FxType.Ln:
        // Math.Log has more than one overload, so the explicit double parameter list selects the
        // one-argument natural logarithm; a lookup by name alone would be ambiguous.
        mi = typeof(Math).GetMethod("Log", new Type[] { typeof(double) });
        break;
      case FxType.Log:
        mi = typeof(Math).GetMethod("Log10");
        break;
        default:
          break;
      }

      if (mi == null) return;

      e.Compile(g,cc);

      // The operand is on the stack as a 32-bit float; it is widened to double for the Math call
      // and narrowed again afterwards. floatmode is never cleared, so both conversions are always
      // emitted.
      if (floatmode) g.Emit(OpCodes.Conv_R8);
      g.Emit(OpCodes.Call,mi);
      if (floatmode) g.Emit(OpCodes.Conv_R4);

    }

    public override double Eval(int i, int j) {
      double ee = e.Eval(i,j);
      switch (effx){
      case FxType.Cos:
        return Math.Cos(ee);
      case FxType.Sin:
        return Math.Sin(ee);
      case FxType.Ln:
        return Math.Log(ee);
      case FxType.Log:
        return Math.Log10(ee);
        default:
          return ee;
      }
    }

    public override OpSize Size {
      get { return e.Size; }
    }
  }

}
