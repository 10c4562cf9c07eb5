/*
 * Tracks progress as a tree of weighted steps laid over a 0 to 100 scale and reports it in
 * hundredths of a percent. EasyProgressIndicator keeps the tree root and a Current pointer to the
 * active leaf, and forwards its public calls to that leaf. AddLeafs and NextStep move Current.
 * Each SubStep owns an absolute range that its children split up, and a leaf's Cur/Max ratio
 * interpolates inside that range. EasyProgressIndicatorTester runs one indicator through splits,
 * overruns and step changes and prints each fraction.
 */
using System;

//
// 1. EasyProgressIndicator progress = new EasyProgressIndicator();
//
// 2. progress.AddSubStepsToCurrent(2, new float[]{ 40f, 60f}); //alternativ AddSubStepsToCurrent(3) for equally divided
//
// 3. progress.SetPositionMax(3);
//
// 4. progress.GetPercentage()
//
// Notes:
//
// Setting the SetPosition() higher than SetPositionMax() changes SetPositionMax() to the actual given value.
// That way the programm does not crash and you do not need to worry, that you took one step to much.

namespace MELLAZO.LorvaTo.MiscClasses {
  /// <summary>
  /// log divides GetPercentage by 10000, so the printed value is a fraction from 0 to 1.
  /// </summary>
  internal static class EasyProgressIndicatorTester {
    private static EasyProgressIndicator p;
  
    public static void TestAndWriteToConsole() {
      // The root splits into leaves covering 0–5, 5–55 and 55–100, and Current starts on the
      // first.
      p = new EasyProgressIndicator(3, new float[] { 5, 50, 45 });
    
      Console.WriteLine();
      p.SetPositionMax(10);
      // Twelve increments against a Max of 10: the tenth reaches 5. The last two raise Max to 11
      // and 12, so the value stays at 5.
      for (int i = 0; i < 12; i++) pstep();
    
      Console.WriteLine();
      p.NextStep();
      // Splits the 5–55 leaf 40/60 into 5–25 and 25–55 and moves Current to 5–25. The next call
      // divides that child into three equal parts.
      p.AddSubStepsToCurrent(2, new float[] { 40f, 60f });
    
      Console.WriteLine();
      p.AddSubStepsToCurrent(3);
    
      Console.WriteLine();
      p.SetPositionMax(2);
      pstep();
      log();
      pstep();
      log();
    
      Console.WriteLine();
      p.NextStep();
      p.SetPositionMax(5);
      pstep();
      pstep();
      pstep();
      pstep();
      pstep();
    
      Console.WriteLine();
      p.NextStep();
      p.SetPositionMax(3);
      pstep();
      pstep();
      pstep();
    
      Console.WriteLine();
      p.NextStep();
      p.AddSubStepsToCurrent(2);
      p.SetPositionMax(1);
      pstep();
      p.NextStep();
      p.SetPositionMax(1);
      pstep();
    
      Console.WriteLine();
      p.NextStep();
      p.SetPositionMax(5);
      for (int i = 0; i < 15; i++) pstep();
    }
  
    public static void pstep() {
      p.IncrementPosition();
      log();
    }
  
    public static void log() {
      float f = p.GetPercentage() / 10000f;
      Console.WriteLine(f);
    }
  }

  public class EasyProgressIndicator {
    private readonly SubStep Root;
    /// <summary>
    /// Receives SetPositionMax, IncrementPosition and SetPosition. A null value means every step is
    /// finished.
    /// </summary>
    private SubStep Current;

    public EasyProgressIndicator() {
      Root = new SubStep(this, null, 0, 100);
      Current = this.Root;
    }

    public EasyProgressIndicator(int iSubSteps) {
      Root = new SubStep(this, null, iSubSteps, 0, 100);
    }

    public EasyProgressIndicator(int iSubSteps, float[] percentages) {
      // With zero or fewer sub steps, neither Root nor Current is created, so GetPercentage
      // reports 10000 at once.
      if (iSubSteps > 0) {
        Root = new SubStep(this, null, iSubSteps, percentages, 0, 100);
      }
    }

    public void SetPositionMax(long max) {
      Current.Max = max;
    }

    public void IncrementPosition() {
      Current.IncrementPosition();
    }

    public void SetPosition(long current) {
      Current.SetPosition(current);
    }

    public void AddSubStepsToCurrent(int steps, float[] percentages) {
      Current.AddLeafs(steps, percentages);
    }

    public void AddSubStepsToCurrent(int steps) {
      Current.AddLeafs(steps);
    }

    public void NextStep() {
      Current.NextStep();
    }

    /// <summary>
    /// Converts the leaf's 0–100 value to hundredths of a percent, for example 1.5 becomes 150. The
    /// cast truncates.
    /// </summary>
    public int GetPercentage() {
      if (Current == null) // 100% if fully finished/at last step (with not substeps)
        return 10000;

      float b = Current.GetPercent();
      return (int)(100 * b);
    }

    private class SubStep {
      public readonly EasyProgressIndicator Root;
      /// <summary>
      /// POffset and PMax are absolute bounds on the 0–100 scale, not relative to the parent, and
      /// Percentage is the width between them.
      /// </summary>
      public float POffset;
      public float PMax;
      public float Percentage { get { return PMax - POffset; } }
      /// <summary>
      /// Work units of a leaf. Max is raised whenever Cur overtakes it.
      /// </summary>
      public long Cur, Max;
      public int iStep;
      public SubStep[] subSteps;
      private readonly SubStep Parent;

      // May not be null, unless for first element!
      private SubStep Current { get { return subSteps[iStep]; } }
      public bool IsLeaf { get { return subSteps == null; } }

      public SubStep(EasyProgressIndicator root, SubStep parent, float pOffset, float max) {
        this.Root = root;
        this.Parent = parent;
        this.POffset = pOffset;
        this.PMax = max;
        iStep = 0;
      }

      public SubStep(EasyProgressIndicator root, SubStep parent, int iLeafes, float pOffset, float max) {
        this.POffset = pOffset;
        this.PMax = max;
        this.Root = root;
        this.Parent = parent;
        AddLeafs(iLeafes); // AddLeafs stellt PositionOffsets der Leafs automatisch ein.
        this.iStep = 0;
      }

      public SubStep(EasyProgressIndicator root, SubStep parent, int iLeafes, float[] percentages, float pOffset, float max) {
        this.POffset = pOffset;
        this.PMax = max;
        this.Root = root;
        this.Parent = parent;
        AddLeafs(iLeafes, percentages); // AddLeafs stellt PositionOffsets der Leafs automatisch ein.
        this.iStep = 0;
      }

      public void AddLeafs(int iLeafs) {
        float[] percentages = new float[iLeafs];
        float v = 100f / iLeafs;
        for (int i = 0; i < iLeafs; i++) {
          percentages[i] = v;
        }

        AddLeafs(iLeafs, percentages);
      }

      /// <summary>
      /// percentages are shares of this step's own range. Only the first iLeafs entries are read,
      /// and they are not checked to add up to 100. For example, range 5–55 with {40, 60} gives
      /// 5–25 and 25–55. Pointing Root.Current at the first child keeps Current a leaf.
      /// </summary>
      public void AddLeafs(int iLeafs, float[] percentages) {
        if (iLeafs == 0) { throw new Exception("EasyProgressIndicator: iLeafes == 0"); }

        // subStep.Percentage = v* abzudeckenden ProzentBereich

        this.subSteps = new SubStep[iLeafs];

        float abzudeckenderBereich = PMax - POffset;
        float currentPOffset = POffset;
        for (int i = 0; i < iLeafs; i++) {
          float percentage = percentages[i] * abzudeckenderBereich / 100;
          float pMax = currentPOffset + percentage;
          subSteps[i] = new SubStep(this.Root, this, currentPOffset, pMax);

          currentPOffset += percentage;
        }

        this.Root.Current = this.subSteps[0];
      }

      public void SetLeafMax(long max) {
        if (!IsLeaf) { throw new Exception("EasyProgressIndicator: Setting max on no leaf!"); }
        Max = max;
      }

      /// <summary>
      /// Only leaves count units. When Cur passes Max, Max follows, so the leaf tops out at PMax.
      /// </summary>
      public void IncrementPosition() {
        if (!IsLeaf) { throw new Exception("EasyProgressIndicator: Calling Increment() on no leaf!"); }

        Cur++;
        if (Cur > Max)
          SetLeafMax(Cur);
      }
      public void IncrementPosition(int increment) {
        if (!IsLeaf) { throw new Exception("EasyProgressIndicator: Calling Increment(int) on no leaf!"); }

        Cur = Cur + increment;
        if (Cur > Max)
          SetLeafMax(Cur);
      }

      public void SetPosition(long current) {
        if (!IsLeaf) { throw new Exception("EasyProgressIndicator: Calling SetPosition() on no leaf!"); }

        Cur = current;
        if (Cur > Max)
          SetLeafMax(Cur);
      }

      /// <summary>
      /// Moves Current to the next sibling leaf, or climbs to ancestors when a level runs out.
      /// Current becomes null after the root's last step.
      /// </summary>
      public void NextStep() {
        if (IsLeaf) {
          if (Parent == null) { Root.Current = null; return; }
          Parent.iStep++;

          // Example with two siblings at index 1: iStep goes to 2, is put back to 1, then the
          // parent's own NextStep raises it to 2 again and moves up.
          if (Parent.iStep >= Parent.subSteps.Length) {
            Parent.iStep -= 1; // otherwise out of array
            Parent.NextStep(); // go one step up
          }
          else {
            Root.Current = Parent.subSteps[Parent.iStep];
          }
        }
        else {

          iStep++;
          if (iStep >= subSteps.Length) {
            if (Parent != null) Parent.NextStep(); else this.Root.Current = null;
          }
          else
            Root.Current = subSteps[iStep];
        }
      }

      public float GetPercent() {
        if (IsLeaf) {
          // Without a Max, the leaf sits at its start offset.
          if (Max == 0)// possible
            return POffset;
          else {
            // Example: leaf 0–5 with Cur 3 and Max 10 gives 0 + 5*3/10 = 1.5.
            float percentageCurrentStep = Percentage * Cur / Max;
            float r = POffset + percentageCurrentStep;

            return r;
          }
        }
        else {
          return Current.GetPercent();

        }
      }
    }
  }
}
