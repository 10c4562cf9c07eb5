/*
 * Builds the product of two matrix expressions, either evaluated element by element through Eval
 * or compiled to IL through Compile. Compile runs twice with the same CompilerContext: the first
 * pass compiles both operands, checks the sizes and reserves a loop index, and the second pass
 * emits the inner-product loop.
 */
using System.Reflection.Emit;
namespace MelnoNo.Shared.MatrixMath.usingDouble {
    class MatrixMulOp : BinaryOpExpr {
        int myIndex;
        public MatrixMulOp(Expr e1, Expr e2)
            : base(e1, e2) {
        }
        public override void Compile(ILGenerator g, CompilerContext cc) {
            if (cc.IsFirstPass()) {
                expr1.Compile(g, cc);
                expr2.Compile(g, cc);
                // The shared dimension must agree: a 2x3 times 3x4 product passes and gives a 2x4
                // result.
                if (expr1.Size.cols != expr2.Size.rows)
                    throw new SizeMismatchException("Matrix Multiplication Error");
                myIndex = cc.AllocIndexVariable();
                return;
            }
            //generate code for loops
            Label bLabel = g.DefineLabel();
            int ind1 = cc.GetIndexVariable(0);
            int ind2 = cc.GetIndexVariable(1);
            int ind3 = cc.GetIndexVariable(myIndex);
            g.Emit(OpCodes.Ldc_I4_0);
            g.Emit(OpCodes.Stloc, ind3);
            g.Emit(OpCodes.Ldc_R4, 0);//return value
            // The body runs before the bound test, so it always runs at least once; the running
            // sum stays on the IL stack between passes.
            g.MarkLabel(bLabel);
            // Index slots 0 and 1 are the row and column that operand code reads; they point at
            // the loop index k here and are restored afterwards.
            cc.SetIndexVariable(1, ind3);
            expr1.Compile(g, cc);
            cc.SetIndexVariable(0, ind3);
            cc.SetIndexVariable(1, ind2);
            expr2.Compile(g, cc);
            cc.SetIndexVariable(0, ind1);
            cc.SetIndexVariable(1, ind2);
            g.Emit(OpCodes.Mul);
            g.Emit(OpCodes.Add);
            g.Emit(OpCodes.Ldloc, ind3);
            g.Emit(OpCodes.Ldc_I4_1);
            g.Emit(OpCodes.Add);
            // Dup keeps k+1 on the stack for the comparison once it has been stored.
            g.Emit(OpCodes.Dup);
            g.Emit(OpCodes.Stloc, ind3);
            g.Emit(OpCodes.Ldc_I4, expr1.Size.cols);
            g.Emit(OpCodes.Blt, bLabel);


        }
        public override double Eval(int i, int j) {
            int len = expr1.Size.cols;
            double val = 0;
            int k;
            for (k = 0; k < len; k++) {
                // Element (i,j) is the dot product of row i of expr1 and column j of expr2.
                val += expr1.Eval(i, k) * expr2.Eval(k, j);
            }
            return val;
        }
        public override OpSize Size {
            get {
                return new OpSize(expr1.Size.rows, expr2.Size.cols);
            }
        }

    }
}
