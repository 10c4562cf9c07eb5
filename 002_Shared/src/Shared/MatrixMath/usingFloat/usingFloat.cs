/*
 * Represents float matrix expressions that give one element (i, j) either through Eval or through
 * IL emitted in two passes over a CompilerContext. On the first pass each node compiles its
 * operands, checks their OpSize shapes and throws SizeMismatchException on a mismatch. On the
 * second pass it emits IL that leaves that element's float on the stack.
 */
namespace Shared.MatrixMath.usingFloat {
 //basic numerics
 public struct OpSize {
  public int cols, rows;
  /// <summary>
  /// The first argument is the row count, so new OpSize(2,3) has two rows and three columns.
  /// </summary>
  public OpSize ( int i, int j ) {  rows = i; cols = j; }
  
  public override bool Equals(object o) { return o is OpSize && (OpSize)o==this; }
  public static bool operator != ( OpSize o1, OpSize o2 ) { return o1.rows != o2.rows || o1.cols != o2.cols; }
  public static bool operator == ( OpSize o1, OpSize o2 ) { return o1.rows == o2.rows && o1.cols == o2.cols; }
  /// <summary>
  /// 2x3 and 3x2 both hash to 6 but compare unequal.
  /// </summary>
  public override int GetHashCode() { return rows*cols; }
  public override string ToString() { return rows.ToString() + " " + cols.ToString(); }
  public static OpSize Scalar = new OpSize(1,1);
  }

 public class PowMemExpr : BinaryOpExpr {
  public PowMemExpr ( Expr e1, Expr e2 ) : base( e1, e2 ) {}
  /// <summary>
  /// The result has the base's shape, and the first pass requires the exponent to be 1x1.
  /// </summary>
  public override OpSize Size { get { return expr1.Size; } }

  public override void Compile ( System.Reflection.Emit.ILGenerator g, CompilerContext cc ) {
   if ( cc.IsFirstPass() ) {
    expr1.Compile( g, cc );
    expr2.Compile( g, cc ); 
    if ( expr2.Size != OpSize.Scalar ) throw new SizeMismatchException("Pow Operator requires a scalar second operand"); 
    return;
    }
   expr1.Compile( g, cc );
   // Each operand is widened to double for Math.Pow, and the result is narrowed back to float.
   g.Emit( System.Reflection.Emit.OpCodes.Conv_R8 );
   expr2.Compile( g, cc );
   g.Emit( System.Reflection.Emit.OpCodes.Conv_R8 );
   g.EmitCall( System.Reflection.Emit.OpCodes.Call, typeof( System.Math ).GetMethod("Pow"), null );
   g.Emit( System.Reflection.Emit.OpCodes.Conv_R4 );
   }
  public override float Eval (int i, int j) { return (float) System.Math.Pow(expr1.Eval(i,j), expr2.Eval(i,j)); }
  }

 internal class MatrixMulOp : BinaryOpExpr {
  int myIndex;

  public MatrixMulOp (Expr e1, Expr e2) : base (e1, e2) {}

  /// <summary>
  /// A 2x3 operand times a 3x4 operand gives a 2x4 result.
  /// </summary>
  public override OpSize Size { get { return new OpSize( expr1.Size.rows, expr2.Size.cols ); } }
  
  public override void Compile (System.Reflection.Emit.ILGenerator g, CompilerContext cc) {
   if (cc.IsFirstPass()) {
    expr1.Compile(g, cc); 
    expr2.Compile(g, cc); 
    if (expr1.Size.cols != expr2.Size.rows) throw new SizeMismatchException("Matrix Multiplication Error");
    // The slot reserved here holds the summation counter k on the second pass.
    myIndex = cc.AllocIndexVariable(); 
    return;
    }
   System.Reflection.Emit.Label l1 = g.DefineLabel();
   int i0Var = cc.GetIndexVariable(0);
   int i1Var = cc.GetIndexVariable(1);
   int iVar = cc.GetIndexVariable(myIndex);
   // Emits a loop that sets k to 0 and pushes a float sum of 0, then adds one product to that sum
   // on each pass.
   g.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_0); 
   g.Emit(System.Reflection.Emit.OpCodes.Stloc, iVar);
   g.Emit(System.Reflection.Emit.OpCodes.Ldc_R4, 0);                        // Sum on stack
   g.MarkLabel(l1);                                                       // Big loop restarts
   // Points expr1's column index at k so it reads (row, k). Then expr2's row index is pointed at k
   // so it reads (k, col), and both slots are restored for later nodes.
   cc.SetIndexVariable(1, iVar);
   expr1.Compile(g, cc);                                                 // Index1,Index0
   cc.SetIndexVariable(0, iVar);
   cc.SetIndexVariable(1, i1Var);
   expr2.Compile(g, cc);                                                 // Index0,Index1     i0 and i1 are orig,iVar (for tmp)
   cc.SetIndexVariable(0, i0Var);
   cc.SetIndexVariable(1,i1Var);
                                // First Op,Second Op, Sum
   g.Emit(System.Reflection.Emit.OpCodes.Mul );                          // Product, sum
   g.Emit(System.Reflection.Emit.OpCodes.Add );                          // Sum
   g.Emit(System.Reflection.Emit.OpCodes.Ldloc, iVar);                   // Idx, Sum
   g.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_1);                      // Done?
   g.Emit(System.Reflection.Emit.OpCodes.Add );                          // Idx, Sum
   g.Emit(System.Reflection.Emit.OpCodes.Dup);
   g.Emit(System.Reflection.Emit.OpCodes.Stloc, iVar);
   // The loop repeats while the incremented k is below expr1's column count, so k runs 0, 1, 2 for
   // a 3-column left operand.
   g.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, expr1.Size.cols);          // Done?, Idx, Sum
   g.Emit(System.Reflection.Emit.OpCodes.Blt, l1);                       // Idx, Sum
   }
   
  public override float Eval (int i,int j) { 
   int max = expr1.Size.cols;
   float sum = 0;
   // For a 2x3 by 3x4 product, Eval(1,2) sums A(1,k)*B(k,2) for k from 0 to 2.
   for (int k=0;k<max;k++) sum += expr1.Eval(i,k)*expr2.Eval(k,j);
   return sum;
   }
  }

 }
