/*
 * Raises each element of the first operand to a scalar power through Math.Pow, either in Eval or
 * as emitted IL after a first pass that rejects any exponent that is not 1x1.
 */
using System.Reflection.Emit;
using System;
namespace MelnoNo.Shared.MatrixMath.usingDouble
{
  public class PowMemExpr:BinaryOpExpr {
    public PowMemExpr(Expr e1,Expr e2):base(e1,e2) { }
    public override OpSize Size {
      // The result keeps the shape of the base.
      get { return expr1.Size; }
    }
    public override void Compile(ILGenerator g,CompilerContext  cc) {
      if(cc.IsFirstPass()) { 
        expr1.Compile(g,cc); expr2.Compile(g,cc);
        if(!(expr2.Size==OpSize . Scalar ))
          throw new SizeMismatchException("Pow Operator requires a scalar second operand");
      }
      else  {
        
        expr1.Compile(g,cc);
        g.Emit(OpCodes.Conv_R8);
        expr2.Compile(g,cc);
        // Both operands are converted to double because Math.Pow takes two doubles.
        g.Emit(OpCodes.Conv_R8);
        g.EmitCall(OpCodes.Call,typeof(System.Math ).GetMethod("Pow"),null);
        g.Emit(OpCodes.Conv_R8);
      }
    }
    public override double  Eval(int i,int j) {
      return System.Math .Pow (expr1 .Eval (i,j) ,expr2 .Eval (i,j) );
    }
  }
}
