/*
 * Multiplies two matrix expressions, either directly in Eval or by emitting IL over two passes:
 * the first checks that inner dimensions agree and reserves a loop index, the second emits a loop
 * summing products for the current element (i, j).
 */
using System.Reflection.Emit;
namespace Shared.MatrixMath.usingDouble {
  internal class MatrixMulOp:BinaryOpExpr {
    int myIndex; 
    public MatrixMulOp(Expr e1,Expr e2):base(e1,e2) { }
    public override OpSize Size {
      // For example, 2x3 times 3x4 gives 2x4.
      get { return new OpSize(expr1 .Size .rows ,expr2 .Size .cols ); }
    }
    public override void Compile(ILGenerator g,CompilerContext  cc) {
      if(cc.IsFirstPass() ) { 
        expr1.Compile(g,cc); expr2.Compile(g,cc);
        if(expr1.Size.cols!=expr2.Size.rows)
          throw new SizeMismatchException("Matrix Multiplication Error");
        myIndex=cc.AllocIndexVariable ();
      }
      else {
        Label label=g.DefineLabel();
        int i=cc.GetIndexVariable (0) ;
        int j=cc.GetIndexVariable (1) ;
        int k=cc.GetIndexVariable (myIndex) ;
        g.Emit(OpCodes.Ldc_I4_0);
        g.Emit(OpCodes.Stloc,k);
        g.Emit(OpCodes.Ldc_R4,0);
        g.MarkLabel(label);
        // Pointing the column slot at k makes expr1 read (i,k); the slots are restored afterward
        // so code after this node sees i and j again.
        cc.SetIndexVariable (1,k) ;
        expr1.Compile(g,cc); 
        cc.SetIndexVariable (0,k) ;
        cc.SetIndexVariable (1,j) ;
        expr2.Compile(g,cc); 
        cc.SetIndexVariable (0,i) ;
        cc.SetIndexVariable (1,j) ;
        g.Emit(OpCodes.Mul); g.Emit(OpCodes.Add); // accumulate product
        g.Emit(OpCodes.Ldloc,k);
        g.Emit(OpCodes.Ldc_I4_1);
        g.Emit(OpCodes.Add);
        // The incremented k stays on the stack for the bound test.
        g.Emit(OpCodes.Dup);
        g.Emit(OpCodes.Stloc,k);
        g.Emit(OpCodes.Ldc_I4,expr1.Size.cols); // test
        g.Emit(OpCodes.Blt ,label);
      }
    }
    public override double  Eval(int i,int j) {
      int n=expr1 .Size.cols ;
      double s=0;
      for(int k=0;k<n;++k) s+=expr1.Eval(i,k)*expr2.Eval(k,j);
      return s;
    }
  }
}
