/*
 * Keeps the state of one calibration run: the starting transform of each view, a base machine
 * configuration, an ordered collection of named solving parameters and a packed vector of deltas
 * from an outside solve. The constructor lays out six pose parameters per view, followed by a
 * fixed block of configuration parameters. The other methods walk that same order, moving a
 * parameter index on every entry and a vector index only on entries flagged ToBeSolved.
 * LoadConfigWithDeltas adds the current deltas to the base configuration and the starting pose to
 * build an adjusted configuration and view matrix, which CompensatedPoint and ViewOrigin then use.
 * SetMetrics and SetComputedValues copy solver output back into the parameters, and NbSolves gives
 * the length every packed vector must have.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
  /// <summary>
  /// Holds all parameters used during a calibration 
  ///   - whether explicitly selected by user or not
  ///   - cal drive files
  ///   - original & modified config files
  ///   - starting locations
  /// </summary>
  public class CalibrationParameters
  {
    /// <summary>
    /// Hands out the collection that holds every parameter's ToBeSolved flag, and each method below
    /// reads its flags from this collection. The flags in force when a packed vector is produced
    /// must still be in force when it is unpacked. If a flag changes in between, each later vector
    /// entry is paired with the wrong parameter.
    /// </summary>
    public SolvingParameterCollection SolvingParameters
    {
      get { return _parameters; }
    }
    /// <summary>
    /// Returns the solved parameters that are not per-view pose entries. It relies on the
    /// constructor's layout, where the first six entries of each view are its X, Y, Z, Rx, Ry and
    /// Rz. With two views the scan starts at index 12, the first configuration entry, and keeps
    /// each entry whose ToBeSolved flag is set.
    /// </summary>
    public SolvingParameterCollection NonViewSolvingParameters()
    {
      // A fresh collection is filled on each call, so adding to or removing from the result does
      // not change which entries _parameters holds.
      SolvingParameterCollection solvingParameters = new SolvingParameterCollection();
      // The view count comes from the drive file list, the same count the constructor used to emit
      // the per-view blocks. So viewCount*6 lands exactly on Solve_A1.
      int viewCount = _compensation.Count;
      for (int parIndex = viewCount*6; parIndex < _parameters.Count; parIndex++)
        if (_parameters[parIndex].ToBeSolved)
          solvingParameters.Add(_parameters[parIndex]);

      // Comes back empty when no configuration entry is flagged, including the case where only
      // pose entries are solved.
      return solvingParameters;
    }


    #region Constructors

    /// <summary>
    /// Builds the parameter layout for one run. env sets how many views exist, viewLocations
    /// supplies each view's starting transform by position, and cfg becomes the base that every
    /// delta is added to. The parameters are created from their names alone, and their ToBeSolved
    /// flags stay as SolvingParameter sets them until a caller changes them through
    /// SolvingParameters.
    /// </summary>
    public CalibrationParameters(TMapper cfg, List<CalDriveFile> env, List<AsiTransformationMatrix> viewLocations)
    {
      // The base configuration is only read from here on. SetComputedValues and
      // LoadConfigWithDeltas both add deltas to these values, never to the working configuration.
      _originalConfig = cfg;
      // The working configuration is a separate TMapper built from the base. LoadConfigWithDeltas
      // rewrites its fields each time CompensatedPoint or ViewOrigin runs, so it always reflects
      // the latest of those calls.
      _modifiedConfig = new TMapper(_originalConfig);
      // The same List instance the caller passed. Its Count is what NonViewSolvingParameters uses
      // as the view count.
      _compensation = env;

      // Starting locations are a copy of the view Locations
      _startingLocations = new List<AsiTransformationMatrix>();
      // There is one starting location per drive file. If viewLocations is shorter, the missing
      // views get a newly constructed AsiTransformationMatrix, and entries past env.Count are
      // ignored. For example, three drive files and two locations give locations 0 and 1 plus one
      // default matrix for view 2, so ViewCount is 3.
      int numRobots = env.Count;
      for (int robotIndex = 0; robotIndex < numRobots; robotIndex++)
      {
        // This test is what lets viewLocations be shorter than env without indexing past its end.
        if (robotIndex >= viewLocations.Count)
          _startingLocations.Add(new AsiTransformationMatrix());
        else
          _startingLocations.Add(viewLocations[robotIndex]);
      }

      // The solving parameters:
      for (int robotIndex = 0; robotIndex < numRobots; robotIndex++)
      {
        // The per-view names are 1-based: robotIndex 0 gives Solve_X1 through Solve_Rz1, and
        // robotIndex 1 gives Solve_X2 onward. The six names of a view must stay in this X, Y, Z,
        // Rx, Ry, Rz order. SetMetrics, SetComputedValues and LoadConfigWithDeltas all assume it
        // when they pair a collection position with a vector entry and a pose component.
        _parameters.Add(new SolvingParameter("Solve_X" + (robotIndex + 1).ToString()));
        _parameters.Add(new SolvingParameter("Solve_Y" + (robotIndex + 1).ToString()));
        _parameters.Add(new SolvingParameter("Solve_Z" + (robotIndex + 1).ToString()));
        _parameters.Add(new SolvingParameter("Solve_Rx" + (robotIndex + 1).ToString()));
        _parameters.Add(new SolvingParameter("Solve_Ry" + (robotIndex + 1).ToString()));
        _parameters.Add(new SolvingParameter("Solve_Rz" + (robotIndex + 1).ToString()));
      }

      // The fixed configuration block follows all view blocks and holds 82 entries, so two views
      // give 12 + 82 = 94 parameters. The order here is the order every unpacking method walks.
      // Adding or moving a name means making the same change in SetMetrics, SetComputedValues and
      // LoadConfigWithDeltas. NbSolves looks names up one by one, so it does not depend on order,
      // but it still needs any new name added.
      _parameters.Add(new SolvingParameter("Solve_A1"));
      _parameters.Add(new SolvingParameter("Solve_A2"));
      _parameters.Add(new SolvingParameter("Solve_A3"));
      _parameters.Add(new SolvingParameter("Solve_Ax"));
      _parameters.Add(new SolvingParameter("Solve_Ay"));
      _parameters.Add(new SolvingParameter("Solve_A1_s"));
      _parameters.Add(new SolvingParameter("Solve_A2_s"));
      _parameters.Add(new SolvingParameter("Solve_A3_s"));
      _parameters.Add(new SolvingParameter("Solve_Ax_s"));
      _parameters.Add(new SolvingParameter("Solve_Ay_s"));

      // These five entries map onto the dD1, dD2, dD2_s, dX0 and dY0 fields in
      // LoadConfigWithDeltas and SetComputedValues.
      _parameters.Add(new SolvingParameter("Solve_D1"));
      _parameters.Add(new SolvingParameter("Solve_D2"));
      _parameters.Add(new SolvingParameter("Solve_D2_s"));
      _parameters.Add(new SolvingParameter("Solve_X0"));
      _parameters.Add(new SolvingParameter("Solve_Y0"));

      // Each Solve_A1_ name pairs with the config field of the same suffix in lower case, for
      // example Solve_A1_B3 with dA1_b3. The A and B entries alternate, and the two _s entries sit
      // between the 2 and 3 pairs.
      _parameters.Add(new SolvingParameter("Solve_A1_A1"));
      _parameters.Add(new SolvingParameter("Solve_A1_B1"));
      _parameters.Add(new SolvingParameter("Solve_A1_A2"));
      _parameters.Add(new SolvingParameter("Solve_A1_B2"));
      _parameters.Add(new SolvingParameter("Solve_A1_A2_s"));
      _parameters.Add(new SolvingParameter("Solve_A1_B2_s"));
      _parameters.Add(new SolvingParameter("Solve_A1_A3"));
      _parameters.Add(new SolvingParameter("Solve_A1_B3"));
      _parameters.Add(new SolvingParameter("Solve_A1_A4"));
      _parameters.Add(new SolvingParameter("Solve_A1_B4"));
      _parameters.Add(new SolvingParameter("Solve_A1_A5"));
      _parameters.Add(new SolvingParameter("Solve_A1_B5"));
      _parameters.Add(new SolvingParameter("Solve_A1_A6"));
      _parameters.Add(new SolvingParameter("Solve_A1_B6"));

      // This group has only four entries, for the 3 and 5 suffixes. The other methods use exactly
      // these four names, mapping them to dA2_a3, dA2_b3, dA2_a5 and dA2_b5.
      _parameters.Add(new SolvingParameter("Solve_A2_A3"));
      _parameters.Add(new SolvingParameter("Solve_A2_B3"));
      _parameters.Add(new SolvingParameter("Solve_A2_A5"));
      _parameters.Add(new SolvingParameter("Solve_A2_B5"));

      // Matches the Solve_A1_ group entry for entry, mapped onto the dA3_ fields.
      _parameters.Add(new SolvingParameter("Solve_A3_A1"));
      _parameters.Add(new SolvingParameter("Solve_A3_B1"));
      _parameters.Add(new SolvingParameter("Solve_A3_A2"));
      _parameters.Add(new SolvingParameter("Solve_A3_B2"));
      _parameters.Add(new SolvingParameter("Solve_A3_A2_s"));
      _parameters.Add(new SolvingParameter("Solve_A3_B2_s"));
      _parameters.Add(new SolvingParameter("Solve_A3_A3"));
      _parameters.Add(new SolvingParameter("Solve_A3_B3"));
      _parameters.Add(new SolvingParameter("Solve_A3_A4"));
      _parameters.Add(new SolvingParameter("Solve_A3_B4"));
      _parameters.Add(new SolvingParameter("Solve_A3_A5"));
      _parameters.Add(new SolvingParameter("Solve_A3_B5"));
      _parameters.Add(new SolvingParameter("Solve_A3_A6"));
      _parameters.Add(new SolvingParameter("Solve_A3_B6"));

      // Two entries, mapped onto dD2_a1 and dD2_b1.
      _parameters.Add(new SolvingParameter("Solve_D2_A1"));
      _parameters.Add(new SolvingParameter("Solve_D2_B1"));

      // From the 3 harmonic onward this group lists the S entry before the C entry, unlike the
      // first two pairs. The unpacking methods follow the same order, so this order must be kept
      // when editing.
      _parameters.Add(new SolvingParameter("Solve_Az_AzC"));
      _parameters.Add(new SolvingParameter("Solve_Az_AzS"));
      _parameters.Add(new SolvingParameter("Solve_Az_AzC_s"));
      _parameters.Add(new SolvingParameter("Solve_Az_AzS_s"));
      _parameters.Add(new SolvingParameter("Solve_Az_2AzC"));
      _parameters.Add(new SolvingParameter("Solve_Az_2AzS"));
      _parameters.Add(new SolvingParameter("Solve_Az_3AzS"));
      _parameters.Add(new SolvingParameter("Solve_Az_3AzC"));
      _parameters.Add(new SolvingParameter("Solve_Az_4AzS"));
      _parameters.Add(new SolvingParameter("Solve_Az_4AzC"));
      _parameters.Add(new SolvingParameter("Solve_Az_5AzS"));
      _parameters.Add(new SolvingParameter("Solve_Az_5AzC"));
      _parameters.Add(new SolvingParameter("Solve_Az_6AzS"));
      _parameters.Add(new SolvingParameter("Solve_Az_6AzC"));

      // The elevation entries map onto the dEl_ config fields in this order, with the _s variants
      // of the 2 pair placed before the 4 pair.
      _parameters.Add(new SolvingParameter("Solve_El_2AzC"));
      _parameters.Add(new SolvingParameter("Solve_El_2AzS"));
      _parameters.Add(new SolvingParameter("Solve_El_2AzC_s"));
      _parameters.Add(new SolvingParameter("Solve_El_2AzS_s"));
      _parameters.Add(new SolvingParameter("Solve_El_4AzC"));
      _parameters.Add(new SolvingParameter("Solve_El_4AzS"));
      _parameters.Add(new SolvingParameter("Solve_El_6AzC"));
      _parameters.Add(new SolvingParameter("Solve_El_6AzS"));
      _parameters.Add(new SolvingParameter("Solve_El_ElS"));
      _parameters.Add(new SolvingParameter("Solve_El_ElC"));
      _parameters.Add(new SolvingParameter("Solve_El_ElS_s"));
      _parameters.Add(new SolvingParameter("Solve_El_ElC_s"));

      // The last seven entries, mapped onto dA_plus through dD_minus. The plus side has no C
      // entry, so the minus side has one more.
      _parameters.Add(new SolvingParameter("Solve_A_Plus"));
      _parameters.Add(new SolvingParameter("Solve_B_Plus"));
      _parameters.Add(new SolvingParameter("Solve_D_Plus"));
      _parameters.Add(new SolvingParameter("Solve_A_Minus"));
      _parameters.Add(new SolvingParameter("Solve_B_Minus"));
      _parameters.Add(new SolvingParameter("Solve_C_Minus"));
      _parameters.Add(new SolvingParameter("Solve_D_Minus"));
    }

    /// <summary>
    /// Copy constructor. It shares the source's drive file list and base configuration, builds its
    /// own working configuration, and rebuilds each matrix and each SolvingParameter from the
    /// source's. _deltas is not carried over and stays null. SetDeltas must run on the copy before
    /// LoadConfigWithDeltas, CompensatedPoint or ViewOrigin reads a delta for any flagged
    /// parameter.
    /// </summary>
    public CalibrationParameters(CalibrationParameters source)
    {
      // The drive file list is the same List instance as the source's, so both objects see the
      // same view count.
      _compensation = source._compensation;
      _originalConfig = source._originalConfig;
      // Built from the source's base configuration rather than from its working one. The working
      // configuration is rewritten by LoadConfigWithDeltas before each use.
      _modifiedConfig = new TMapper(source._originalConfig);

      _compensation = source._compensation;
      // Matrices and parameters are rebuilt one by one in the source's order. This keeps the
      // position-to-name layout that the index-based methods depend on.
      _startingLocations = new List<AsiTransformationMatrix>();
      foreach(AsiTransformationMatrix viewPosition in source._startingLocations)
        _startingLocations.Add(new AsiTransformationMatrix(viewPosition));
      // Each entry is constructed anew from the source entry, so the copy's collection holds its
      // own SolvingParameter objects.
      foreach (SolvingParameter parameter in source._parameters)
        _parameters.Add(new SolvingParameter(parameter));
    }


    #endregion


    #region Calibration Parameters public methods

    /// <summary>
    /// Returns one measurement's point with the current deltas applied for the given view. It fills
    /// _modifiedConfig and a view matrix from the base values plus the deltas, calibrates a copy of
    /// the measurement with that config, and passes the calibrated point to the matrix's
    /// InverseMultiply. view is a 0-based index and must be below ViewCount, because
    /// LoadConfigWithDeltas reads _startingLocations[view] first.
    /// </summary>
    public AsiPoint3D CompensatedPoint(int view, CalDriveFileMeasurement unCompensated)
    {
      // Starts as a default matrix, and LoadConfigWithDeltas gives it the view's transform through
      // SetTransform.
      AsiTransformationMatrix tempMatrix = new AsiTransformationMatrix();

      // the modified config gets initialized with both the original config, and the tweaking involved in the optimization
      LoadConfigWithDeltas(view, _modifiedConfig, tempMatrix);

      // the cloning is in order not to modify the parameter
      CalDriveFileMeasurement clone = new CalDriveFileMeasurement(unCompensated);
      // Calibrate must come after LoadConfigWithDeltas, because it reads the adjusted
      // _modifiedConfig. Swapping the two steps would calibrate with whatever the previous call
      // left there.
      clone.Calibrate(_modifiedConfig);
      // The view matrix holds the starting pose plus only this view's pose deltas, and it is
      // applied after calibration.
      return tempMatrix.InverseMultiply(clone.Point);
    }

    /// <summary>
    /// Returns the Origin of the matrix that LoadConfigWithDeltas builds for the view, using the
    /// current deltas. Like CompensatedPoint, it also rewrites _modifiedConfig as a side effect.
    /// </summary>
    public AsiPoint3D ViewOrigin(int view)
    {
      AsiTransformationMatrix m = new AsiTransformationMatrix();
      // The configuration part of this call is not needed for the result, but it still runs, and
      // it needs _deltas set whenever any flag is on.
      LoadConfigWithDeltas(view, _modifiedConfig, m);
      // The result goes through an as cast, so a Clone that did not produce an AsiPoint3D would
      // give null rather than throw.
      return m.Origin.Clone() as AsiPoint3D;
    }


    /// <summary>
    /// Equals the number of drive files given at construction, because the constructor pads or cuts
    /// the starting locations to that count.
    /// </summary>
    public int ViewCount
    {
      get { return _startingLocations.Count; }
    }


    #endregion


    #region Internal methods

    /// <summary>
    /// The metrics (and the results) for the calibration are stored in two different structures. This is the initial copy function.
    /// </summary>
    /// <param name="metrics">The metrics (and results) from the mathematical request</param>
    internal void SetMetrics(AsiVectorN metrics)
    {
      // range walks the packed metrics vector and moves only for solved parameters, while param
      // walks the collection and moves for every entry. Example with one view where only Solve_Y1
      // and Solve_A2 are solved: Solve_Y1 gets metrics[0], Solve_A2 gets metrics[1], and every
      // other entry gets 0.0. So metrics needs at least NbSolves() elements.
      int range = 0;
      int param = 0;
      // Uses the starting location count as the view count, which matches the number of view
      // blocks the constructor created.
      for (int view = 0; view < _startingLocations.Count; view++)
      {
        // In each statement C# evaluates the left-hand element access before the right-hand side.
        // Both sides therefore use the same param value, and the increment only affects the next
        // statement. The name passed with each index is the one the constructor placed at that
        // position.
        _parameters[param, "Solve_X" + (view + 1).ToString()].Metric  = _parameters[param++, "Solve_X" + (view + 1).ToString()].ToBeSolved?metrics[range++]:0.0;
        _parameters[param, "Solve_Y" + (view + 1).ToString()].Metric  = _parameters[param++, "Solve_Y" + (view + 1).ToString()].ToBeSolved?metrics[range++]:0.0;
        _parameters[param, "Solve_Z" + (view + 1).ToString()].Metric  = _parameters[param++, "Solve_Z" + (view + 1).ToString()].ToBeSolved?metrics[range++]:0.0;
        _parameters[param, "Solve_Rx" + (view + 1).ToString()].Metric = _parameters[param++, "Solve_Rx" + (view + 1).ToString()].ToBeSolved?metrics[range++]:0.0;
        _parameters[param, "Solve_Ry" + (view + 1).ToString()].Metric = _parameters[param++, "Solve_Ry" + (view + 1).ToString()].ToBeSolved?metrics[range++]:0.0;
        _parameters[param, "Solve_Rz" + (view + 1).ToString()].Metric = _parameters[param++, "Solve_Rz" + (view + 1).ToString()].ToBeSolved?metrics[range++]:0.0;
      }
      // After the view loop, param equals six times the view count, which is the position of
      // Solve_A1 in the constructor's layout.
      _parameters[param, "Solve_A1"].Metric = _parameters[param++, "Solve_A1"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A2"].Metric = _parameters[param++, "Solve_A2"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3"].Metric = _parameters[param++, "Solve_A3"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Ax"].Metric = _parameters[param++, "Solve_Ax"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Ay"].Metric = _parameters[param++, "Solve_Ay"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_s"].Metric = _parameters[param++, "Solve_A1_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A2_s"].Metric = _parameters[param++, "Solve_A2_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_s"].Metric = _parameters[param++, "Solve_A3_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Ax_s"].Metric = _parameters[param++, "Solve_Ax_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Ay_s"].Metric = _parameters[param++, "Solve_Ay_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_D1"].Metric = _parameters[param++, "Solve_D1"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_D2"].Metric = _parameters[param++, "Solve_D2"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_D2_s"].Metric = _parameters[param++, "Solve_D2_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_X0"].Metric = _parameters[param++, "Solve_X0"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Y0"].Metric = _parameters[param++, "Solve_Y0"].ToBeSolved ? metrics[range++] : 0.0;
      // Unsolved entries get an explicit 0.0 rather than keeping an older Metric, so a metric from
      // an earlier run with different flags does not remain.
      _parameters[param, "Solve_A1_A1"].Metric = _parameters[param++, "Solve_A1_A1"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_B1"].Metric = _parameters[param++, "Solve_A1_B1"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_A2"].Metric = _parameters[param++, "Solve_A1_A2"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_B2"].Metric = _parameters[param++, "Solve_A1_B2"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_A2_s"].Metric = _parameters[param++, "Solve_A1_A2_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_B2_s"].Metric = _parameters[param++, "Solve_A1_B2_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_A3"].Metric = _parameters[param++, "Solve_A1_A3"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_B3"].Metric = _parameters[param++, "Solve_A1_B3"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_A4"].Metric = _parameters[param++, "Solve_A1_A4"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_B4"].Metric = _parameters[param++, "Solve_A1_B4"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_A5"].Metric = _parameters[param++, "Solve_A1_A5"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_B5"].Metric = _parameters[param++, "Solve_A1_B5"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_A6"].Metric = _parameters[param++, "Solve_A1_A6"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A1_B6"].Metric = _parameters[param++, "Solve_A1_B6"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A2_A3"].Metric = _parameters[param++, "Solve_A2_A3"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A2_B3"].Metric = _parameters[param++, "Solve_A2_B3"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A2_A5"].Metric = _parameters[param++, "Solve_A2_A5"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A2_B5"].Metric = _parameters[param++, "Solve_A2_B5"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_A1"].Metric = _parameters[param++, "Solve_A3_A1"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_B1"].Metric = _parameters[param++, "Solve_A3_B1"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_A2"].Metric = _parameters[param++, "Solve_A3_A2"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_B2"].Metric = _parameters[param++, "Solve_A3_B2"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_A2_s"].Metric = _parameters[param++, "Solve_A3_A2_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_B2_s"].Metric = _parameters[param++, "Solve_A3_B2_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_A3"].Metric = _parameters[param++, "Solve_A3_A3"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_B3"].Metric = _parameters[param++, "Solve_A3_B3"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_A4"].Metric = _parameters[param++, "Solve_A3_A4"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_B4"].Metric = _parameters[param++, "Solve_A3_B4"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_A5"].Metric = _parameters[param++, "Solve_A3_A5"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_B5"].Metric = _parameters[param++, "Solve_A3_B5"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_A6"].Metric = _parameters[param++, "Solve_A3_A6"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A3_B6"].Metric = _parameters[param++, "Solve_A3_B6"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_D2_A1"].Metric = _parameters[param++, "Solve_D2_A1"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_D2_B1"].Metric = _parameters[param++, "Solve_D2_B1"].ToBeSolved ? metrics[range++] : 0.0;
      // The Az block keeps the constructor's order, including 3AzS before 3AzC, so each metric
      // lands on the entry it was produced for.
      _parameters[param, "Solve_Az_AzC"].Metric = _parameters[param++, "Solve_Az_AzC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_AzS"].Metric = _parameters[param++, "Solve_Az_AzS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_AzC_s"].Metric = _parameters[param++, "Solve_Az_AzC_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_AzS_s"].Metric = _parameters[param++, "Solve_Az_AzS_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_2AzC"].Metric = _parameters[param++, "Solve_Az_2AzC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_2AzS"].Metric = _parameters[param++, "Solve_Az_2AzS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_3AzS"].Metric = _parameters[param++, "Solve_Az_3AzS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_3AzC"].Metric = _parameters[param++, "Solve_Az_3AzC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_4AzS"].Metric = _parameters[param++, "Solve_Az_4AzS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_4AzC"].Metric = _parameters[param++, "Solve_Az_4AzC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_5AzS"].Metric = _parameters[param++, "Solve_Az_5AzS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_5AzC"].Metric = _parameters[param++, "Solve_Az_5AzC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_6AzS"].Metric = _parameters[param++, "Solve_Az_6AzS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_Az_6AzC"].Metric = _parameters[param++, "Solve_Az_6AzC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_2AzC"].Metric = _parameters[param++, "Solve_El_2AzC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_2AzS"].Metric = _parameters[param++, "Solve_El_2AzS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_2AzC_s"].Metric = _parameters[param++, "Solve_El_2AzC_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_2AzS_s"].Metric = _parameters[param++, "Solve_El_2AzS_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_4AzC"].Metric = _parameters[param++, "Solve_El_4AzC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_4AzS"].Metric = _parameters[param++, "Solve_El_4AzS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_6AzC"].Metric = _parameters[param++, "Solve_El_6AzC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_6AzS"].Metric = _parameters[param++, "Solve_El_6AzS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_ElS"].Metric = _parameters[param++, "Solve_El_ElS"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_ElC"].Metric = _parameters[param++, "Solve_El_ElC"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_ElS_s"].Metric = _parameters[param++, "Solve_El_ElS_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_El_ElC_s"].Metric = _parameters[param++, "Solve_El_ElC_s"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A_Plus"].Metric = _parameters[param++, "Solve_A_Plus"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_B_Plus"].Metric = _parameters[param++, "Solve_B_Plus"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_D_Plus"].Metric = _parameters[param++, "Solve_D_Plus"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_A_Minus"].Metric = _parameters[param++, "Solve_A_Minus"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_B_Minus"].Metric = _parameters[param++, "Solve_B_Minus"].ToBeSolved ? metrics[range++] : 0.0;
      _parameters[param, "Solve_C_Minus"].Metric = _parameters[param++, "Solve_C_Minus"].ToBeSolved ? metrics[range++] : 0.0;
      // By this statement range has consumed exactly NbSolves() entries, and any further elements
      // of metrics are never read.
      _parameters[param, "Solve_D_Minus"].Metric = _parameters[param++, "Solve_D_Minus"].ToBeSolved ? metrics[range++] : 0.0;
    }


    /// <summary>
    /// The metrics (and the results) for the calibration are stored in two different structures. This is the copy after the Math Request.
    /// </summary>
    /// <param name="solution">The results from the mathematical request</param>
    internal void SetComputedValues(AsiVectorN solution)
    {
      // Turns the packed solution vector into absolute values. Each ComputedValue is the
      // parameter's starting value plus its delta when solved, or the starting value alone when
      // not. Pose entries start from the view's starting location, and configuration entries start
      // from the base configuration, not from _modifiedConfig.
      int range = 0;
      int param = 0;
      // The same two-index walk as SetMetrics, so solution must be packed in the same order as the
      // metrics vector and the deltas.
      for (int view = 0; view < _startingLocations.Count; view++)
      {
        // Worked example: if the first view (index 0) starts at Origin.X = 100.0 and Solve_X1 is
        // solved with solution[0] = -0.25, its ComputedValue becomes 99.75. If Solve_X1 were not
        // solved, the value would stay 100.0 and solution[0] would go to the next solved entry.
        _parameters[param, "Solve_X" + (view + 1).ToString()].ComputedValue  = _startingLocations[view].Origin.X+(_parameters[param++, "Solve_X" + (view + 1).ToString()].ToBeSolved?solution[range++]:0.0);
        _parameters[param, "Solve_Y" + (view + 1).ToString()].ComputedValue  = _startingLocations[view].Origin.Y + (_parameters[param++, "Solve_Y" + (view + 1).ToString()].ToBeSolved ? solution[range++] : 0.0);
        _parameters[param, "Solve_Z" + (view + 1).ToString()].ComputedValue  = _startingLocations[view].Origin.Z + (_parameters[param++, "Solve_Z" + (view + 1).ToString()].ToBeSolved ? solution[range++] : 0.0);
        // The rotation entries add the delta to the starting matrix's Rx, Ry and Rz, the same
        // three values LoadConfigWithDeltas passes to SetTransform.
        _parameters[param, "Solve_Rx" + (view + 1).ToString()].ComputedValue = _startingLocations[view].Matrix.Rx + (_parameters[param++, "Solve_Rx" + (view + 1).ToString()].ToBeSolved ? solution[range++] : 0.0);
        _parameters[param, "Solve_Ry" + (view + 1).ToString()].ComputedValue = _startingLocations[view].Matrix.Ry + (_parameters[param++, "Solve_Ry" + (view + 1).ToString()].ToBeSolved ? solution[range++] : 0.0);
        _parameters[param, "Solve_Rz" + (view + 1).ToString()].ComputedValue = _startingLocations[view].Matrix.Rz + (_parameters[param++, "Solve_Rz" + (view + 1).ToString()].ToBeSolved ? solution[range++] : 0.0);
      }
      // Each configuration entry pairs a Solve_ name with the base config field of matching
      // suffix. dTc has no entry and is not reported here.
      _parameters[param, "Solve_A1"].ComputedValue = _originalConfig.dA1 + (_parameters[param++, "Solve_A1"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A2"].ComputedValue = _originalConfig.dA2 + (_parameters[param++, "Solve_A2"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3"].ComputedValue = _originalConfig.dA3 + (_parameters[param++, "Solve_A3"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Ax"].ComputedValue = _originalConfig.dAx + (_parameters[param++, "Solve_Ax"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Ay"].ComputedValue = _originalConfig.dAy + (_parameters[param++, "Solve_Ay"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_s"].ComputedValue = _originalConfig.dA1_s + (_parameters[param++, "Solve_A1_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A2_s"].ComputedValue = _originalConfig.dA2_s + (_parameters[param++, "Solve_A2_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_s"].ComputedValue = _originalConfig.dA3_s + (_parameters[param++, "Solve_A3_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Ax_s"].ComputedValue = _originalConfig.dAx_s + (_parameters[param++, "Solve_Ax_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Ay_s"].ComputedValue = _originalConfig.dAy_s + (_parameters[param++, "Solve_Ay_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_D1"].ComputedValue = _originalConfig.dD1 + (_parameters[param++, "Solve_D1"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_D2"].ComputedValue = _originalConfig.dD2 + (_parameters[param++, "Solve_D2"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_D2_s"].ComputedValue = _originalConfig.dD2_s + (_parameters[param++, "Solve_D2_s"].ToBeSolved ? solution[range++] : 0.0);
      // The base values read here are the ones given to the constructor, so calling this twice
      // with the same solution gives the same ComputedValue instead of adding the delta twice.
      _parameters[param, "Solve_X0"].ComputedValue = _originalConfig.dX0 + (_parameters[param++, "Solve_X0"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Y0"].ComputedValue = _originalConfig.dY0 + (_parameters[param++, "Solve_Y0"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_A1"].ComputedValue = _originalConfig.dA1_a1 + (_parameters[param++, "Solve_A1_A1"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_B1"].ComputedValue = _originalConfig.dA1_b1 + (_parameters[param++, "Solve_A1_B1"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_A2"].ComputedValue = _originalConfig.dA1_a2 + (_parameters[param++, "Solve_A1_A2"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_B2"].ComputedValue = _originalConfig.dA1_b2 + (_parameters[param++, "Solve_A1_B2"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_A2_s"].ComputedValue = _originalConfig.dA1_a2_s + (_parameters[param++, "Solve_A1_A2_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_B2_s"].ComputedValue = _originalConfig.dA1_b2_s + (_parameters[param++, "Solve_A1_B2_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_A3"].ComputedValue = _originalConfig.dA1_a3 + (_parameters[param++, "Solve_A1_A3"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_B3"].ComputedValue = _originalConfig.dA1_b3 + (_parameters[param++, "Solve_A1_B3"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_A4"].ComputedValue = _originalConfig.dA1_a4 + (_parameters[param++, "Solve_A1_A4"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_B4"].ComputedValue = _originalConfig.dA1_b4 + (_parameters[param++, "Solve_A1_B4"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_A5"].ComputedValue = _originalConfig.dA1_a5 + (_parameters[param++, "Solve_A1_A5"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_B5"].ComputedValue = _originalConfig.dA1_b5 + (_parameters[param++, "Solve_A1_B5"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_A6"].ComputedValue = _originalConfig.dA1_a6 + (_parameters[param++, "Solve_A1_A6"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A1_B6"].ComputedValue = _originalConfig.dA1_b6 + (_parameters[param++, "Solve_A1_B6"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A2_A3"].ComputedValue = _originalConfig.dA2_a3 + (_parameters[param++, "Solve_A2_A3"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A2_B3"].ComputedValue = _originalConfig.dA2_b3 + (_parameters[param++, "Solve_A2_B3"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A2_A5"].ComputedValue = _originalConfig.dA2_a5 + (_parameters[param++, "Solve_A2_A5"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A2_B5"].ComputedValue = _originalConfig.dA2_b5 + (_parameters[param++, "Solve_A2_B5"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_A1"].ComputedValue = _originalConfig.dA3_a1 + (_parameters[param++, "Solve_A3_A1"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_B1"].ComputedValue = _originalConfig.dA3_b1 + (_parameters[param++, "Solve_A3_B1"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_A2"].ComputedValue = _originalConfig.dA3_a2 + (_parameters[param++, "Solve_A3_A2"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_B2"].ComputedValue = _originalConfig.dA3_b2 + (_parameters[param++, "Solve_A3_B2"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_A2_s"].ComputedValue = _originalConfig.dA3_a2_s + (_parameters[param++, "Solve_A3_A2_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_B2_s"].ComputedValue = _originalConfig.dA3_b2_s + (_parameters[param++, "Solve_A3_B2_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_A3"].ComputedValue = _originalConfig.dA3_a3 + (_parameters[param++, "Solve_A3_A3"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_B3"].ComputedValue = _originalConfig.dA3_b3 + (_parameters[param++, "Solve_A3_B3"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_A4"].ComputedValue = _originalConfig.dA3_a4 + (_parameters[param++, "Solve_A3_A4"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_B4"].ComputedValue = _originalConfig.dA3_b4 + (_parameters[param++, "Solve_A3_B4"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_A5"].ComputedValue = _originalConfig.dA3_a5 + (_parameters[param++, "Solve_A3_A5"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_B5"].ComputedValue = _originalConfig.dA3_b5 + (_parameters[param++, "Solve_A3_B5"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_A6"].ComputedValue = _originalConfig.dA3_a6 + (_parameters[param++, "Solve_A3_A6"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A3_B6"].ComputedValue = _originalConfig.dA3_b6 + (_parameters[param++, "Solve_A3_B6"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_D2_A1"].ComputedValue = _originalConfig.dD2_a1 + (_parameters[param++, "Solve_D2_A1"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_D2_B1"].ComputedValue = _originalConfig.dD2_b1 + (_parameters[param++, "Solve_D2_B1"].ToBeSolved ? solution[range++] : 0.0);
      // In the Az block the 3 to 6 pairs are read S then C, following the constructor's order.
      _parameters[param, "Solve_Az_AzC"].ComputedValue = _originalConfig.dAz_AzC + (_parameters[param++, "Solve_Az_AzC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_AzS"].ComputedValue = _originalConfig.dAz_AzS + (_parameters[param++, "Solve_Az_AzS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_AzC_s"].ComputedValue = _originalConfig.dAz_AzC_s + (_parameters[param++, "Solve_Az_AzC_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_AzS_s"].ComputedValue = _originalConfig.dAz_AzS_s + (_parameters[param++, "Solve_Az_AzS_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_2AzC"].ComputedValue = _originalConfig.dAz_2AzC + (_parameters[param++, "Solve_Az_2AzC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_2AzS"].ComputedValue = _originalConfig.dAz_2AzS + (_parameters[param++, "Solve_Az_2AzS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_3AzS"].ComputedValue = _originalConfig.dAz_3AzS + (_parameters[param++, "Solve_Az_3AzS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_3AzC"].ComputedValue = _originalConfig.dAz_3AzC + (_parameters[param++, "Solve_Az_3AzC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_4AzS"].ComputedValue = _originalConfig.dAz_4AzS + (_parameters[param++, "Solve_Az_4AzS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_4AzC"].ComputedValue = _originalConfig.dAz_4AzC + (_parameters[param++, "Solve_Az_4AzC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_5AzS"].ComputedValue = _originalConfig.dAz_5AzS + (_parameters[param++, "Solve_Az_5AzS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_5AzC"].ComputedValue = _originalConfig.dAz_5AzC + (_parameters[param++, "Solve_Az_5AzC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_6AzS"].ComputedValue = _originalConfig.dAz_6AzS + (_parameters[param++, "Solve_Az_6AzS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_Az_6AzC"].ComputedValue = _originalConfig.dAz_6AzC + (_parameters[param++, "Solve_Az_6AzC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_2AzC"].ComputedValue = _originalConfig.dEl_2AzC + (_parameters[param++, "Solve_El_2AzC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_2AzS"].ComputedValue = _originalConfig.dEl_2AzS + (_parameters[param++, "Solve_El_2AzS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_2AzC_s"].ComputedValue = _originalConfig.dEl_2AzC_s + (_parameters[param++, "Solve_El_2AzC_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_2AzS_s"].ComputedValue = _originalConfig.dEl_2AzS_s + (_parameters[param++, "Solve_El_2AzS_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_4AzC"].ComputedValue = _originalConfig.dEl_4AzC + (_parameters[param++, "Solve_El_4AzC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_4AzS"].ComputedValue = _originalConfig.dEl_4AzS + (_parameters[param++, "Solve_El_4AzS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_6AzC"].ComputedValue = _originalConfig.dEl_6AzC + (_parameters[param++, "Solve_El_6AzC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_6AzS"].ComputedValue = _originalConfig.dEl_6AzS + (_parameters[param++, "Solve_El_6AzS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_ElS"].ComputedValue = _originalConfig.dEl_ElS + (_parameters[param++, "Solve_El_ElS"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_ElC"].ComputedValue = _originalConfig.dEl_ElC + (_parameters[param++, "Solve_El_ElC"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_ElS_s"].ComputedValue = _originalConfig.dEl_ElS_s + (_parameters[param++, "Solve_El_ElS_s"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_El_ElC_s"].ComputedValue = _originalConfig.dEl_ElC_s + (_parameters[param++, "Solve_El_ElC_s"].ToBeSolved ? solution[range++] : 0.0);
      // As in the other methods, the plus side stops at dD_plus with no C entry.
      _parameters[param, "Solve_A_Plus"].ComputedValue = _originalConfig.dA_plus + (_parameters[param++, "Solve_A_Plus"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_B_Plus"].ComputedValue = _originalConfig.dB_plus + (_parameters[param++, "Solve_B_Plus"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_D_Plus"].ComputedValue = _originalConfig.dD_plus + (_parameters[param++, "Solve_D_Plus"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_A_Minus"].ComputedValue = _originalConfig.dA_minus + (_parameters[param++, "Solve_A_Minus"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_B_Minus"].ComputedValue = _originalConfig.dB_minus + (_parameters[param++, "Solve_B_Minus"].ToBeSolved ? solution[range++] : 0.0);
      _parameters[param, "Solve_C_Minus"].ComputedValue = _originalConfig.dC_minus + (_parameters[param++, "Solve_C_Minus"].ToBeSolved ? solution[range++] : 0.0);
      // The first pass ends with range at NbSolves(), and param at the total parameter count,
      // which is reset below.
      _parameters[param, "Solve_D_Minus"].ComputedValue = _originalConfig.dD_minus + (_parameters[param++, "Solve_D_Minus"].ToBeSolved ? solution[range++] : 0.0);

      // set the beginning values for displaying in the app
      param = 0;
      // A second pass from index 0 that reads no vector, so only param moves. Each BeginningValue
      // is the same starting term used in the first pass. ComputedValue therefore differs from it
      // by exactly the applied delta, or not at all for unsolved entries.
      for (int view = 0; view < _startingLocations.Count; view++)
      {
        _parameters[param++, "Solve_X" + (view + 1).ToString()].BeginningValue  = _startingLocations[view].Origin.X;
        _parameters[param++, "Solve_Y" + (view + 1).ToString()].BeginningValue = _startingLocations[view].Origin.Y;
        _parameters[param++, "Solve_Z" + (view + 1).ToString()].BeginningValue = _startingLocations[view].Origin.Z;
        _parameters[param++, "Solve_Rx" + (view + 1).ToString()].BeginningValue = _startingLocations[view].Matrix.Rx;
        _parameters[param++, "Solve_Ry" + (view + 1).ToString()].BeginningValue = _startingLocations[view].Matrix.Ry;
        _parameters[param++, "Solve_Rz" + (view + 1).ToString()].BeginningValue = _startingLocations[view].Matrix.Rz;
      }
      // The configuration beginnings come from the base configuration, so they stay the same
      // across runs until a new object is built.
      _parameters[param++, "Solve_A1"].BeginningValue = _originalConfig.dA1;
      _parameters[param++, "Solve_A2"].BeginningValue = _originalConfig.dA2;
      _parameters[param++, "Solve_A3"].BeginningValue = _originalConfig.dA3;
      _parameters[param++, "Solve_Ax"].BeginningValue = _originalConfig.dAx;
      _parameters[param++, "Solve_Ay"].BeginningValue = _originalConfig.dAy;
      _parameters[param++, "Solve_A1_s"].BeginningValue = _originalConfig.dA1_s;
      _parameters[param++, "Solve_A2_s"].BeginningValue = _originalConfig.dA2_s;
      _parameters[param++, "Solve_A3_s"].BeginningValue = _originalConfig.dA3_s;
      _parameters[param++, "Solve_Ax_s"].BeginningValue = _originalConfig.dAx_s;
      _parameters[param++, "Solve_Ay_s"].BeginningValue = _originalConfig.dAy_s;
      _parameters[param++, "Solve_D1"].BeginningValue = _originalConfig.dD1;
      _parameters[param++, "Solve_D2"].BeginningValue = _originalConfig.dD2;
      _parameters[param++, "Solve_D2_s"].BeginningValue = _originalConfig.dD2_s;
      _parameters[param++, "Solve_X0"].BeginningValue = _originalConfig.dX0;
      _parameters[param++, "Solve_Y0"].BeginningValue = _originalConfig.dY0;
      _parameters[param++, "Solve_A1_A1"].BeginningValue = _originalConfig.dA1_a1;
      _parameters[param++, "Solve_A1_B1"].BeginningValue = _originalConfig.dA1_b1;
      _parameters[param++, "Solve_A1_A2"].BeginningValue = _originalConfig.dA1_a2;
      _parameters[param++, "Solve_A1_B2"].BeginningValue = _originalConfig.dA1_b2;
      _parameters[param++, "Solve_A1_A2_s"].BeginningValue = _originalConfig.dA1_a2_s;
      _parameters[param++, "Solve_A1_B2_s"].BeginningValue = _originalConfig.dA1_b2_s;
      _parameters[param++, "Solve_A1_A3"].BeginningValue = _originalConfig.dA1_a3;
      _parameters[param++, "Solve_A1_B3"].BeginningValue = _originalConfig.dA1_b3;
      _parameters[param++, "Solve_A1_A4"].BeginningValue = _originalConfig.dA1_a4;
      _parameters[param++, "Solve_A1_B4"].BeginningValue = _originalConfig.dA1_b4;
      _parameters[param++, "Solve_A1_A5"].BeginningValue = _originalConfig.dA1_a5;
      _parameters[param++, "Solve_A1_B5"].BeginningValue = _originalConfig.dA1_b5;
      _parameters[param++, "Solve_A1_A6"].BeginningValue = _originalConfig.dA1_a6;
      _parameters[param++, "Solve_A1_B6"].BeginningValue = _originalConfig.dA1_b6;
      _parameters[param++, "Solve_A2_A3"].BeginningValue = _originalConfig.dA2_a3;
      _parameters[param++, "Solve_A2_B3"].BeginningValue = _originalConfig.dA2_b3;
      _parameters[param++, "Solve_A2_A5"].BeginningValue = _originalConfig.dA2_a5;
      _parameters[param++, "Solve_A2_B5"].BeginningValue = _originalConfig.dA2_b5;
      _parameters[param++, "Solve_A3_A1"].BeginningValue = _originalConfig.dA3_a1;
      _parameters[param++, "Solve_A3_B1"].BeginningValue = _originalConfig.dA3_b1;
      _parameters[param++, "Solve_A3_A2"].BeginningValue = _originalConfig.dA3_a2;
      _parameters[param++, "Solve_A3_B2"].BeginningValue = _originalConfig.dA3_b2;
      _parameters[param++, "Solve_A3_A2_s"].BeginningValue = _originalConfig.dA3_a2_s;
      _parameters[param++, "Solve_A3_B2_s"].BeginningValue = _originalConfig.dA3_b2_s;
      _parameters[param++, "Solve_A3_A3"].BeginningValue = _originalConfig.dA3_a3;
      _parameters[param++, "Solve_A3_B3"].BeginningValue = _originalConfig.dA3_b3;
      _parameters[param++, "Solve_A3_A4"].BeginningValue = _originalConfig.dA3_a4;
      _parameters[param++, "Solve_A3_B4"].BeginningValue = _originalConfig.dA3_b4;
      _parameters[param++, "Solve_A3_A5"].BeginningValue = _originalConfig.dA3_a5;
      _parameters[param++, "Solve_A3_B5"].BeginningValue = _originalConfig.dA3_b5;
      _parameters[param++, "Solve_A3_A6"].BeginningValue = _originalConfig.dA3_a6;
      _parameters[param++, "Solve_A3_B6"].BeginningValue = _originalConfig.dA3_b6;
      _parameters[param++, "Solve_D2_A1"].BeginningValue = _originalConfig.dD2_a1;
      _parameters[param++, "Solve_D2_B1"].BeginningValue = _originalConfig.dD2_b1;
      _parameters[param++, "Solve_Az_AzC"].BeginningValue = _originalConfig.dAz_AzC;
      _parameters[param++, "Solve_Az_AzS"].BeginningValue = _originalConfig.dAz_AzS;
      _parameters[param++, "Solve_Az_AzC_s"].BeginningValue = _originalConfig.dAz_AzC_s;
      _parameters[param++, "Solve_Az_AzS_s"].BeginningValue = _originalConfig.dAz_AzS_s;
      _parameters[param++, "Solve_Az_2AzC"].BeginningValue = _originalConfig.dAz_2AzC;
      _parameters[param++, "Solve_Az_2AzS"].BeginningValue = _originalConfig.dAz_2AzS;
      _parameters[param++, "Solve_Az_3AzS"].BeginningValue = _originalConfig.dAz_3AzS;
      _parameters[param++, "Solve_Az_3AzC"].BeginningValue = _originalConfig.dAz_3AzC;
      _parameters[param++, "Solve_Az_4AzS"].BeginningValue = _originalConfig.dAz_4AzS;
      _parameters[param++, "Solve_Az_4AzC"].BeginningValue = _originalConfig.dAz_4AzC;
      _parameters[param++, "Solve_Az_5AzS"].BeginningValue = _originalConfig.dAz_5AzS;
      _parameters[param++, "Solve_Az_5AzC"].BeginningValue = _originalConfig.dAz_5AzC;
      _parameters[param++, "Solve_Az_6AzS"].BeginningValue = _originalConfig.dAz_6AzS;
      _parameters[param++, "Solve_Az_6AzC"].BeginningValue = _originalConfig.dAz_6AzC;
      _parameters[param++, "Solve_El_2AzC"].BeginningValue = _originalConfig.dEl_2AzC;
      _parameters[param++, "Solve_El_2AzS"].BeginningValue = _originalConfig.dEl_2AzS;
      _parameters[param++, "Solve_El_2AzC_s"].BeginningValue = _originalConfig.dEl_2AzC_s;
      _parameters[param++, "Solve_El_2AzS_s"].BeginningValue = _originalConfig.dEl_2AzS_s;
      _parameters[param++, "Solve_El_4AzC"].BeginningValue = _originalConfig.dEl_4AzC;
      _parameters[param++, "Solve_El_4AzS"].BeginningValue = _originalConfig.dEl_4AzS;
      _parameters[param++, "Solve_El_6AzC"].BeginningValue = _originalConfig.dEl_6AzC;
      _parameters[param++, "Solve_El_6AzS"].BeginningValue = _originalConfig.dEl_6AzS;
      _parameters[param++, "Solve_El_ElS"].BeginningValue = _originalConfig.dEl_ElS;
      _parameters[param++, "Solve_El_ElC"].BeginningValue = _originalConfig.dEl_ElC;
      _parameters[param++, "Solve_El_ElS_s"].BeginningValue = _originalConfig.dEl_ElS_s;
      _parameters[param++, "Solve_El_ElC_s"].BeginningValue = _originalConfig.dEl_ElC_s;
      _parameters[param++, "Solve_A_Plus"].BeginningValue = _originalConfig.dA_plus;
      _parameters[param++, "Solve_B_Plus"].BeginningValue = _originalConfig.dB_plus;
      _parameters[param++, "Solve_D_Plus"].BeginningValue = _originalConfig.dD_plus;
      _parameters[param++, "Solve_A_Minus"].BeginningValue = _originalConfig.dA_minus;
      _parameters[param++, "Solve_B_Minus"].BeginningValue = _originalConfig.dB_minus;
      _parameters[param++, "Solve_C_Minus"].BeginningValue = _originalConfig.dC_minus;
      // Every entry gets a BeginningValue whether solved or not, because this pass does not look
      // at the flags.
      _parameters[param++, "Solve_D_Minus"].BeginningValue = _originalConfig.dD_minus;
    }

    /// <summary>
    /// Sets the passed config based on this object's settings and matrix this with the deltas as they are now
    /// </summary>
    /// <param name="view">
    /// The number of the view
    /// </param>
    /// <param name="config">
    /// Configuration of the machine
    /// </param>
    /// <param name="matrix">
    /// The transformation matrix for the axes to machine coords of this view
    /// </param>
    internal void LoadConfigWithDeltas(int view, TMapper config, AsiTransformationMatrix matrix)
    {
      // range indexes _deltas and moves only for solved entries, while param indexes the
      // collection and moves for every entry. _deltas must use the same packed order and must be
      // set through SetDeltas before this runs whenever any flag is on. When nothing is flagged,
      // _deltas is never read.
      int range = 0;
      int param = 0;

      // the starting locations are calculated according to the selection and the corresponding delta (range) or are left as is (param - parameter is not solved)
      double dX =  _startingLocations[view].Origin.X;
      // Unflagged components keep these starting values, as do the components of views other than
      // the requested one.
      double dY =  _startingLocations[view].Origin.Y;
      double dZ =  _startingLocations[view].Origin.Z;
      double dRx = _startingLocations[view].Matrix.Rx;
      double dRy = _startingLocations[view].Matrix.Ry;
      double dRz = _startingLocations[view].Matrix.Rz;

      // Every view is walked, not just the requested one, because earlier views' deltas take the
      // leading slots of _deltas. Skipping them would leave range on the wrong slot for this view
      // and for every configuration term after the loop. Example: two views with X and Z solved
      // for both, asking for view index 1: slots 0 and 1 belong to view 0 and are passed over,
      // slot 2 goes to dX and slot 3 goes to dZ.
      for (int localView = 0; localView < _startingLocations.Count; localView++)
      {
        // Each flag is found by both position and name, Solve_X1 for localView 0. That view's own
        // flag decides whether a delta slot exists for it.
        if (_parameters[param++, "Solve_X" + (localView + 1).ToString()].ToBeSolved)
        {
          if (view == localView) // only add deltas from corresponding piece
            dX += _deltas[range];
          // range moves for a solved entry whatever the view, keeping the slot count in step with
          // the packed layout.
          range++;
        }
        if (_parameters[param++, "Solve_Y" + (localView + 1).ToString()].ToBeSolved)
        {
          if (view == localView) // only add deltas from corresponding piece
            dY += _deltas[range];
          range++;
        }
        if (_parameters[param++, "Solve_Z" + (localView + 1).ToString()].ToBeSolved)
        {
          if (view == localView) // only add deltas from corresponding piece
            dZ += _deltas[range];
          range++;
        }
        if (_parameters[param++, "Solve_Rx" + (localView + 1).ToString()].ToBeSolved)
        {
          if (view == localView) // only add deltas from corresponding piece
            dRx += _deltas[range];
          range++;
        }
        if (_parameters[param++, "Solve_Ry" + (localView + 1).ToString()].ToBeSolved)
        {
          if (view == localView) // only add deltas from corresponding piece
            dRy += _deltas[range];
          range++;
        }
        if (_parameters[param++, "Solve_Rz" + (localView + 1).ToString()].ToBeSolved)
        {
          if (view == localView) // only add deltas from corresponding piece
            dRz += _deltas[range];
          range++;
        }
      }
      // The matrix gets the starting pose plus only the requested view's deltas. Any component
      // that is not solved keeps its starting value.
      matrix.SetTransform(dX, dY, dZ, dRx, dRy, dRz);

      // the modified config gets initialized with both the original config, and the tweaking involved in the optimization
      // all transformations are here added to the original values
      config.dA1     = _originalConfig.dA1  +     (_parameters[param++, "Solve_A1"].ToBeSolved     ? _deltas[range++] : 0.0);
      // range now starts after all solved pose slots of every view. With three solved pose entries
      // and both Solve_A1 and Solve_A2 solved, the line above took _deltas[3] and this one takes
      // _deltas[4]. If Solve_A1 were not solved, this line would take _deltas[3].
      config.dA2     = _originalConfig.dA2  +     (_parameters[param++, "Solve_A2"].ToBeSolved     ? _deltas[range++] : 0.0);
      config.dA3     = _originalConfig.dA3  +     (_parameters[param++, "Solve_A3"].ToBeSolved     ? _deltas[range++] : 0.0);
      config.dAx     = _originalConfig.dAx  +     (_parameters[param++, "Solve_Ax"].ToBeSolved     ? _deltas[range++] : 0.0);
      config.dAy     = _originalConfig.dAy  +     (_parameters[param++, "Solve_Ay"].ToBeSolved     ? _deltas[range++] : 0.0);
      config.dA1_s   = _originalConfig.dA1_s  +   (_parameters[param++, "Solve_A1_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA2_s   = _originalConfig.dA2_s  +   (_parameters[param++, "Solve_A2_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_s   = _originalConfig.dA3_s  +   (_parameters[param++, "Solve_A3_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dAx_s   = _originalConfig.dAx_s  +   (_parameters[param++, "Solve_Ax_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dAy_s   = _originalConfig.dAy_s  +   (_parameters[param++, "Solve_Ay_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dD1     = _originalConfig.dD1  +     (_parameters[param++, "Solve_D1"].ToBeSolved     ? _deltas[range++] : 0.0);
      config.dD2     = _originalConfig.dD2  +     (_parameters[param++, "Solve_D2"].ToBeSolved     ? _deltas[range++] : 0.0);
      config.dD2_s   = _originalConfig.dD2_s  +   (_parameters[param++, "Solve_D2_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      // Each field written starts from _originalConfig, not from what config held before. Repeated
      // calls with the same deltas therefore give the same values instead of piling up.
      config.dX0     = _originalConfig.dX0    +    (_parameters[param++, "Solve_X0"].ToBeSolved     ? _deltas[range++] : 0.0);
      config.dY0     = _originalConfig.dY0    +    (_parameters[param++, "Solve_Y0"].ToBeSolved     ? _deltas[range++] : 0.0);
      config.dA1_a1  = _originalConfig.dA1_a1 + (_parameters[param++, "Solve_A1_A1"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_b1  = _originalConfig.dA1_b1 + (_parameters[param++, "Solve_A1_B1"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_a2  = _originalConfig.dA1_a2 + (_parameters[param++, "Solve_A1_A2"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_b2  = _originalConfig.dA1_b2 + (_parameters[param++, "Solve_A1_B2"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_a2_s = _originalConfig.dA1_a2_s + (_parameters[param++, "Solve_A1_A2_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_b2_s = _originalConfig.dA1_b2_s + (_parameters[param++, "Solve_A1_B2_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_a3  = _originalConfig.dA1_a3 + (_parameters[param++, "Solve_A1_A3"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_b3  = _originalConfig.dA1_b3 + (_parameters[param++, "Solve_A1_B3"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_a4  = _originalConfig.dA1_a4 + (_parameters[param++, "Solve_A1_A4"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_b4  = _originalConfig.dA1_b4 + (_parameters[param++, "Solve_A1_B4"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_a5  = _originalConfig.dA1_a5 + (_parameters[param++, "Solve_A1_A5"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_b5  = _originalConfig.dA1_b5 + (_parameters[param++, "Solve_A1_B5"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_a6  = _originalConfig.dA1_a6 + (_parameters[param++, "Solve_A1_A6"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA1_b6  = _originalConfig.dA1_b6 + (_parameters[param++, "Solve_A1_B6"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA2_a3  = _originalConfig.dA2_a3 + (_parameters[param++, "Solve_A2_A3"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA2_b3  = _originalConfig.dA2_b3 + (_parameters[param++, "Solve_A2_B3"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA2_a5  = _originalConfig.dA2_a5 + (_parameters[param++, "Solve_A2_A5"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA2_b5  = _originalConfig.dA2_b5 + (_parameters[param++, "Solve_A2_B5"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_a1  = _originalConfig.dA3_a1 + (_parameters[param++, "Solve_A3_A1"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_b1  = _originalConfig.dA3_b1 + (_parameters[param++, "Solve_A3_B1"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_a2  = _originalConfig.dA3_a2 + (_parameters[param++, "Solve_A3_A2"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_b2  = _originalConfig.dA3_b2 + (_parameters[param++, "Solve_A3_B2"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_a2_s = _originalConfig.dA3_a2_s + (_parameters[param++, "Solve_A3_A2_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_b2_s = _originalConfig.dA3_b2_s + (_parameters[param++, "Solve_A3_B2_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_a3  = _originalConfig.dA3_a3 + (_parameters[param++, "Solve_A3_A3"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_b3  = _originalConfig.dA3_b3 + (_parameters[param++, "Solve_A3_B3"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_a4  = _originalConfig.dA3_a4 + (_parameters[param++, "Solve_A3_A4"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_b4  = _originalConfig.dA3_b4 + (_parameters[param++, "Solve_A3_B4"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_a5  = _originalConfig.dA3_a5 + (_parameters[param++, "Solve_A3_A5"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_b5  = _originalConfig.dA3_b5 + (_parameters[param++, "Solve_A3_B5"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_a6  = _originalConfig.dA3_a6 + (_parameters[param++, "Solve_A3_A6"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dA3_b6  = _originalConfig.dA3_b6 + (_parameters[param++, "Solve_A3_B6"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dD2_a1  = _originalConfig.dD2_a1 + (_parameters[param++, "Solve_D2_A1"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dD2_b1  = _originalConfig.dD2_b1 + (_parameters[param++, "Solve_D2_B1"].ToBeSolved   ? _deltas[range++] : 0.0);
      // The Az and El fields follow the collection order exactly, so a delta always lands on the
      // field named like its parameter.
      config.dAz_AzC  = _originalConfig.dAz_AzC + (_parameters[param++, "Solve_Az_AzC"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dAz_AzS  = _originalConfig.dAz_AzS + (_parameters[param++, "Solve_Az_AzS"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dAz_AzC_s  = _originalConfig.dAz_AzC_s + (_parameters[param++, "Solve_Az_AzC_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dAz_AzS_s  = _originalConfig.dAz_AzS_s + (_parameters[param++, "Solve_Az_AzS_s"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dAz_2AzC  = _originalConfig.dAz_2AzC + (_parameters[param++, "Solve_Az_2AzC"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dAz_2AzS = _originalConfig.dAz_2AzS + (_parameters[param++, "Solve_Az_2AzS"].ToBeSolved   ? _deltas[range++] : 0.0);
      config.dAz_3AzS = _originalConfig.dAz_3AzS + (_parameters[param++, "Solve_Az_3AzS"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dAz_3AzC = _originalConfig.dAz_3AzC + (_parameters[param++, "Solve_Az_3AzC"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dAz_4AzS = _originalConfig.dAz_4AzS + (_parameters[param++, "Solve_Az_4AzS"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dAz_4AzC = _originalConfig.dAz_4AzC + (_parameters[param++, "Solve_Az_4AzC"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dAz_5AzS = _originalConfig.dAz_5AzS + (_parameters[param++, "Solve_Az_5AzS"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dAz_5AzC = _originalConfig.dAz_5AzC + (_parameters[param++, "Solve_Az_5AzC"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dAz_6AzS = _originalConfig.dAz_6AzS + (_parameters[param++, "Solve_Az_6AzS"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dAz_6AzC = _originalConfig.dAz_6AzC + (_parameters[param++, "Solve_Az_6AzC"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_2AzC = _originalConfig.dEl_2AzC + (_parameters[param++, "Solve_El_2AzC"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_2AzS = _originalConfig.dEl_2AzS + (_parameters[param++, "Solve_El_2AzS"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_2AzC_s = _originalConfig.dEl_2AzC_s + (_parameters[param++, "Solve_El_2AzC_s"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_2AzS_s = _originalConfig.dEl_2AzS_s + (_parameters[param++, "Solve_El_2AzS_s"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_4AzC = _originalConfig.dEl_4AzC + (_parameters[param++, "Solve_El_4AzC"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_4AzS = _originalConfig.dEl_4AzS + (_parameters[param++, "Solve_El_4AzS"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_6AzC = _originalConfig.dEl_6AzC + (_parameters[param++, "Solve_El_6AzC"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_6AzS = _originalConfig.dEl_6AzS + (_parameters[param++, "Solve_El_6AzS"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_ElS = _originalConfig.dEl_ElS + (_parameters[param++, "Solve_El_ElS"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_ElC = _originalConfig.dEl_ElC + (_parameters[param++, "Solve_El_ElC"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_ElS_s = _originalConfig.dEl_ElS_s + (_parameters[param++, "Solve_El_ElS_s"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dEl_ElC_s = _originalConfig.dEl_ElC_s + (_parameters[param++, "Solve_El_ElC_s"].ToBeSolved ? _deltas[range++] : 0.0);
      // Covers the last seven solving parameters. After this statement param equals the total
      // parameter count, and range equals NbSolves().
      config.dA_plus = _originalConfig.dA_plus + (_parameters[param++, "Solve_A_Plus"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dB_plus = _originalConfig.dB_plus + (_parameters[param++, "Solve_B_Plus"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dD_plus = _originalConfig.dD_plus + (_parameters[param++, "Solve_D_Plus"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dA_minus = _originalConfig.dA_minus + (_parameters[param++, "Solve_A_Minus"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dB_minus = _originalConfig.dB_minus + (_parameters[param++, "Solve_B_Minus"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dC_minus = _originalConfig.dC_minus + (_parameters[param++, "Solve_C_Minus"].ToBeSolved ? _deltas[range++] : 0.0);
      config.dD_minus = _originalConfig.dD_minus + (_parameters[param++, "Solve_D_Minus"].ToBeSolved ? _deltas[range++] : 0.0);
      // dTc has no solving parameter, so it is copied unchanged from the base configuration.
      // Without this assignment the passed config would keep whatever dTc it already held.
      config.dTc = _originalConfig.dTc;
    }

    /// <summary>
    /// The deltas are copied from an AsiGoMath object after the complex mathematical operation.
    /// </summary>
    /// <param name="deltas"></param>
    internal void SetDeltas(AsiVectorN deltas)
    {
      // Keeps the result of Clone rather than the reference that was passed in. Its length should
      // equal NbSolves() under the flags in force when LoadConfigWithDeltas reads it.
      _deltas = deltas.Clone() as AsiVectorN;
    }


    /// <summary>
    /// Counts the number of parameters to be solved by this object
    /// </summary>
    /// <returns>The number of parameters to be solved</returns>
    internal int NbSolves()
    {
      // Counts by name lookup alone, so the result does not depend on the collection's order. It
      // equals the number of steps range takes in SetMetrics, SetComputedValues and
      // LoadConfigWithDeltas. Example: two views with Solve_X1, Solve_Y1 and Solve_X2 solved, plus
      // Solve_D1, gives 4.
      int nbSolves = 0;

      // The bound is the starting location count, which after construction equals the drive file
      // count that NonViewSolvingParameters uses.
      for (int robotIndex = 0; robotIndex < _startingLocations.Count; robotIndex++)
      {
        // The name is built the same 1-based way as in the constructor, so robotIndex 0 checks
        // Solve_X1.
        if (_parameters["Solve_X" + (robotIndex + 1).ToString()].ToBeSolved)
          nbSolves++;
        if (_parameters["Solve_Y" + (robotIndex + 1).ToString()].ToBeSolved)
          nbSolves++;
        if (_parameters["Solve_Z" + (robotIndex + 1).ToString()].ToBeSolved)
          nbSolves++;
        if (_parameters["Solve_Rx" + (robotIndex + 1).ToString()].ToBeSolved)
          nbSolves++;
        if (_parameters["Solve_Ry" + (robotIndex + 1).ToString()].ToBeSolved)
          nbSolves++;
        if (_parameters["Solve_Rz" + (robotIndex + 1).ToString()].ToBeSolved)
          nbSolves++;
      }
      // Each fixed name is checked exactly once, matching the single slot it takes in a packed
      // vector when flagged.
      if (_parameters["Solve_A1"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A2"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Ax"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Ay"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A2_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Ax_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Ay_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_D1"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_D2"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_D2_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_X0"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Y0"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_A1"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_B1"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_A2"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_B2"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_A2_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_B2_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_A3"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_B3"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_A4"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_B4"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_A5"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_B5"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_A6"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A1_B6"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A2_A3"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A2_B3"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A2_A5"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A2_B5"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_A1"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_B1"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_A2"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_B2"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_A2_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_B2_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_A3"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_B3"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_A4"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_B4"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_A5"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_B5"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_A6"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A3_B6"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_D2_A1"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_D2_B1"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_AzC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_AzS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_AzC_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_AzS_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_2AzC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_2AzS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_3AzS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_3AzC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_4AzS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_4AzC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_5AzS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_5AzC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_6AzS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_Az_6AzC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_2AzC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_2AzS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_2AzC_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_2AzS_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_4AzC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_4AzS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_6AzC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_6AzS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_ElS"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_ElC"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_ElS_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_El_ElC_s"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A_Plus"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_B_Plus"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_D_Plus"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_A_Minus"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_B_Minus"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_C_Minus"].ToBeSolved)
        nbSolves++;
      if (_parameters["Solve_D_Minus"].ToBeSolved)
        nbSolves++;
      // A result of zero means nothing is flagged. LoadConfigWithDeltas then never indexes
      // _deltas, and SetMetrics and SetComputedValues read nothing from their vectors.
      return nbSolves;
    }

    #endregion


    #region Private fields

    /// <summary>
    /// Drive files of the run. Their count is the view count for the constructor and for
    /// NonViewSolvingParameters.
    /// </summary>
    private List<CalDriveFile> _compensation;
    /// <summary>
    /// Base configuration that is read but never written here. Every adjusted or computed
    /// configuration value is this plus a delta.
    /// </summary>
    private TMapper _originalConfig;
    /// <summary>
    /// Working configuration rewritten by LoadConfigWithDeltas for CompensatedPoint and ViewOrigin.
    /// It holds the values of the latest of those calls.
    /// </summary>
    private TMapper _modifiedConfig;
    /// <summary>
    /// Packed solver deltas, one per solved parameter in collection order. It is null until
    /// SetDeltas runs, including in an object made by the copy constructor.
    /// </summary>
    private AsiVectorN _deltas;
    /// <summary>
    /// Starting transform of each view, indexed from 0. It is the pose base for SetComputedValues
    /// and LoadConfigWithDeltas.
    /// </summary>
    private List<AsiTransformationMatrix> _startingLocations;
    /// <summary>
    /// Ordered parameters: six pose entries per view, followed by the 82 configuration entries.
    /// Positions matter, because the index-based lookups pair each position with its name.
    /// </summary>
    private SolvingParameterCollection _parameters = new SolvingParameterCollection();

    #endregion
  }
}
