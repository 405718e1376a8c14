/*
 * Maps compact solver vectors onto a fixed, ordered set of named calibration parameters, each
 * measured against a baseline TMapper configuration. Every vector handled here (metrics, solution,
 * deltas) holds one entry per parameter whose ToBeSolved flag is set, in registration order, so a
 * running index j moves forward only past flagged parameters. SetDeltas stores offsets,
 * LoadConfigWithDeltas adds them to the baseline fields of a target config, and CompensatedPoint
 * uses that on an internal working config to calibrate a copy of a measurement. SetMetrics and
 * SetComputedValues write solver results back onto the parameters, while NbSolves and
 * NonViewSolvingParameters give the length and order those vectors must have.
 */
using System.Collections.Generic;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
    public class CalibrationRelativeMCMParameters
    {
        /// <summary>
        /// Caller's list of CalDriveFile entries; in this class it only feeds ViewCount, and the
        /// copy constructor passes the same List instance on to the copy.
        /// </summary>
        private List<CalDriveFile> _compensation;
        /// <summary>
        /// Baseline configuration; SetComputedValues, LoadConfigWithDeltas and BeginningValue read
        /// every sum from it, so deltas are always offsets from these values and never build on
        /// earlier results.
        /// </summary>
        private TMapper _originalConfig;
        /// <summary>
        /// Working configuration that CompensatedPoint overwrites through LoadConfigWithDeltas on
        /// each call, so its contents reflect only the most recent SetDeltas.
        /// </summary>
        private TMapper _modifiedConfig;
        /// <summary>
        /// Compact offset vector stored by SetDeltas; it is null until SetDeltas runs, which only
        /// matters once some parameter is flagged, because only flagged parameters index it.
        /// </summary>
        private AsiVectorN _deltas;
        /// <summary>
        /// The field initializer gives both constructors an empty collection, so the order of their
        /// Add calls alone sets the collection's index order.
        /// </summary>
        private SolvingParameterCollection _parameters = new SolvingParameterCollection();

        /// <summary>
        /// Stores cfg as the baseline, builds the working config from it through TMapper's
        /// constructor and keeps the caller's list reference. It then registers the full parameter
        /// set. The order of these Add calls is the contract for the whole class: SetMetrics,
        /// SetComputedValues and LoadConfigWithDeltas walk the same names in the same order, and
        /// NonViewSolvingParameters lists flagged parameters in this index order. A new parameter
        /// must go in at the same position in all of them and in NbSolves, or vector entries would
        /// land on the wrong parameter.
        /// </summary>
        public CalibrationRelativeMCMParameters(TMapper cfg, List<CalDriveFile> env)
        {
            _originalConfig = cfg;
            // Only this working config is overwritten later; the baseline passed as cfg is only
            // read by the methods shown here.
            _modifiedConfig = new TMapper(_originalConfig);
            _compensation = env;

            // These first five map to dA1, dA2, dA3, dAx and dAy in the config; the mapping is
            // written out by hand in each method rather than derived from the name.
            _parameters.Add(new SolvingParameter("Solve_A1"));
            _parameters.Add(new SolvingParameter("Solve_A2"));
            _parameters.Add(new SolvingParameter("Solve_A3"));
            _parameters.Add(new SolvingParameter("Solve_Ax"));
            _parameters.Add(new SolvingParameter("Solve_Ay"));
            // The _s variants map to the TMapper fields of the same stem with an _s suffix, for
            // example Solve_A1_s to dA1_s.
            _parameters.Add(new SolvingParameter("Solve_A1_s"));
            _parameters.Add(new SolvingParameter("Solve_A2_s"));
            _parameters.Add(new SolvingParameter("Solve_A3_s"));
            _parameters.Add(new SolvingParameter("Solve_Ax_s"));
            _parameters.Add(new SolvingParameter("Solve_Ay_s"));
            // Solve_D1, Solve_D2, Solve_D2_s, Solve_X0 and Solve_Y0 map to dD1, dD2, dD2_s, dX0
            // and dY0.
            _parameters.Add(new SolvingParameter("Solve_D1"));
            _parameters.Add(new SolvingParameter("Solve_D2"));
            _parameters.Add(new SolvingParameter("Solve_D2_s"));
            _parameters.Add(new SolvingParameter("Solve_X0"));
            _parameters.Add(new SolvingParameter("Solve_Y0"));
            // This series maps to lower-case config fields: Solve_A1_A1 goes to dA1_a1,
            // Solve_A1_B2_s to dA1_b2_s, and so on up to index 6, with an _s pair only for index
            // 2.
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
            // The A2 series has only indices 3 and 5, mapping to dA2_a3, dA2_b3, dA2_a5 and
            // dA2_b5.
            _parameters.Add(new SolvingParameter("Solve_A2_A3"));
            _parameters.Add(new SolvingParameter("Solve_A2_B3"));
            _parameters.Add(new SolvingParameter("Solve_A2_A5"));
            _parameters.Add(new SolvingParameter("Solve_A2_B5"));
            // The A3 series repeats the A1 layout entry for entry, mapping to the dA3_ fields,
            // including the _s pair at index 2.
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
            // Map to dD2_a1 and dD2_b1.
            _parameters.Add(new SolvingParameter("Solve_D2_A1"));
            _parameters.Add(new SolvingParameter("Solve_D2_B1"));
            // Map to the dAz_ fields with the same suffix. The first two harmonics come cosine
            // first (AzC, then AzS), but from 3AzS onward sine comes first; every method repeats
            // this exact order, so a reordering here must be repeated in each of them.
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
            // The El series maps to the dEl_ fields; the azimuth-harmonic entries come cosine
            // first, whereas the ElS/ElC entries below come sine first.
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
            // Map to dA_plus, dB_plus, dD_plus, then dA_minus, dB_minus, dC_minus and dD_minus;
            // the name case differs from the field case.
            _parameters.Add(new SolvingParameter("Solve_A_Plus"));
            _parameters.Add(new SolvingParameter("Solve_B_Plus"));
            _parameters.Add(new SolvingParameter("Solve_D_Plus"));
            _parameters.Add(new SolvingParameter("Solve_A_Minus"));
            _parameters.Add(new SolvingParameter("Solve_B_Minus"));
            _parameters.Add(new SolvingParameter("Solve_C_Minus"));
            _parameters.Add(new SolvingParameter("Solve_D_Minus"));
        }

        /// <summary>
        /// Builds a copy for a separate solve: same baseline and same compensation list, a fresh
        /// working config built from the source's baseline, and a rebuilt parameter collection. The
        /// copy starts with _deltas unset, so SetDeltas must be called on it before
        /// LoadConfigWithDeltas or CompensatedPoint once any parameter is flagged.
        /// </summary>
        public CalibrationRelativeMCMParameters(CalibrationRelativeMCMParameters source)
        {
            _compensation = source._compensation;
            _originalConfig = source._originalConfig;
            // Built from the source's baseline, not from its working config, so whatever the
            // source last loaded into its working config does not carry over.
            _modifiedConfig = new TMapper(source._originalConfig);
            _compensation = source._compensation;
            // Parameters are added in the order the source collection enumerates them, and each
            // goes through SolvingParameter's copy constructor instead of being added directly to
            // the new collection.
            foreach (SolvingParameter parameter in source._parameters)
            {
                _parameters.Add(new SolvingParameter(parameter));
            }
        }

        /// <summary>
        /// Returns the live collection itself, so toggling ToBeSolved through it changes NbSolves
        /// and the vector layout that every method here expects from then on.
        /// </summary>
        public SolvingParameterCollection SolvingParameters { get { return _parameters; } }

        /// <summary>
        /// Collects the flagged parameters in collection index order, which is the same order in
        /// which SetMetrics, SetComputedValues and LoadConfigWithDeltas consume vector entries.
        /// Position k in the result therefore matches entry k of a metrics, solution or deltas
        /// vector. With nothing flagged, the result is an empty collection.
        /// </summary>
        public SolvingParameterCollection NonViewSolvingParameters()
        {
            SolvingParameterCollection parameters = new SolvingParameterCollection();
            for (int j = 0; j < _parameters.Count; j++)
            {
                // Unflagged parameters are left out, so the result's Count is the vector length
                // the other methods need.
                if (_parameters[j].ToBeSolved)
                {
                    parameters.Add(_parameters[j]);
                }
            }
            return parameters;
        }
        /// <summary>
        /// Returns the position of one measurement recalculated with baseline plus current deltas.
        /// Each call first rebuilds the shared working config from _originalConfig and _deltas, so
        /// results depend only on the last SetDeltas call and not on earlier calls here.
        /// </summary>
        public AsiPoint3D CompensatedPoint(CalDriveFileMeasurement unCompensated)
        {
            // Must come before Calibrate so the working config holds baseline plus deltas; if
            // SetDeltas was never called and a parameter is flagged, this step reads a null
            // _deltas.
            LoadConfigWithDeltas(_modifiedConfig);
            // Calibrate runs on a new measurement built from the input rather than on the input
            // itself.
            CalDriveFileMeasurement compensated = new CalDriveFileMeasurement(unCompensated);
            compensated.Calibrate(_modifiedConfig);
            return compensated.Point;
        }
        /// <summary>
        /// Count of the CalDriveFile list given at construction; it reads the list live, so entries
        /// the caller adds or removes later are reflected.
        /// </summary>
        public int ViewCount { get { return _compensation.Count; } }

        /// <summary>
        /// Spreads a compact metrics vector over all parameters: each flagged parameter takes the
        /// next unread entry, and each unflagged one gets Metric 0. The vector needs at least
        /// NbSolves() entries; entries past that are not read. Example: with only Solve_A2 and
        /// Solve_D1 flagged and metrics [4, 7], A2 gets 4, D1 gets 7, and all other Metric values
        /// become 0.
        /// </summary>
        public void SetMetrics(AsiVectorN metrics)
        {
            // i is the running position handed to the two-argument indexer; j counts consumed
            // metrics entries and advances only on flagged parameters.
            int j = 0, i = 0;

            // C# evaluates the assignment target before the right-hand side, so both lookups on
            // this statement see the same i, and the i++ on the right moves to the next position
            // only after both.
            _parameters[i, "Solve_A1"].Metric = 
                _parameters[i++, "Solve_A1"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A2"].Metric = 
                _parameters[i++, "Solve_A2"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3"].Metric = 
                _parameters[i++, "Solve_A3"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Ax"].Metric = 
                _parameters[i++, "Solve_Ax"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Ay"].Metric = 
                _parameters[i++, "Solve_Ay"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_s"].Metric = 
                _parameters[i++, "Solve_A1_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A2_s"].Metric = 
                _parameters[i++, "Solve_A2_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_s"].Metric = 
                _parameters[i++, "Solve_A3_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Ax_s"].Metric = 
                _parameters[i++, "Solve_Ax_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Ay_s"].Metric = 
                _parameters[i++, "Solve_Ay_s"].ToBeSolved ? metrics[j++] : 0;
            // Entry j here is the count of flagged parameters among the eleven registered before
            // Solve_D1; for instance, if only Solve_A1 and Solve_Ax are flagged ahead of it,
            // Solve_D1 reads metrics[2].
            _parameters[i, "Solve_D1"].Metric = 
                _parameters[i++, "Solve_D1"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_D2"].Metric = 
                _parameters[i++, "Solve_D2"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_D2_s"].Metric = 
                _parameters[i++, "Solve_D2_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_X0"].Metric = 
                _parameters[i++, "Solve_X0"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Y0"].Metric = 
                _parameters[i++, "Solve_Y0"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_A1"].Metric = 
                _parameters[i++, "Solve_A1_A1"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_B1"].Metric = 
                _parameters[i++, "Solve_A1_B1"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_A2"].Metric = 
                _parameters[i++, "Solve_A1_A2"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_B2"].Metric = 
                _parameters[i++, "Solve_A1_B2"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_A2_s"].Metric = 
                _parameters[i++, "Solve_A1_A2_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_B2_s"].Metric = 
                _parameters[i++, "Solve_A1_B2_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_A3"].Metric = 
                _parameters[i++, "Solve_A1_A3"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_B3"].Metric = 
                _parameters[i++, "Solve_A1_B3"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_A4"].Metric = 
                _parameters[i++, "Solve_A1_A4"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_B4"].Metric = 
                _parameters[i++, "Solve_A1_B4"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_A5"].Metric = 
                _parameters[i++, "Solve_A1_A5"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_B5"].Metric = 
                _parameters[i++, "Solve_A1_B5"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_A6"].Metric = 
                _parameters[i++, "Solve_A1_A6"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A1_B6"].Metric = 
                _parameters[i++, "Solve_A1_B6"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A2_A3"].Metric = 
                _parameters[i++, "Solve_A2_A3"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A2_B3"].Metric = 
                _parameters[i++, "Solve_A2_B3"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A2_A5"].Metric = 
                _parameters[i++, "Solve_A2_A5"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A2_B5"].Metric = 
                _parameters[i++, "Solve_A2_B5"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_A1"].Metric = 
                _parameters[i++, "Solve_A3_A1"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_B1"].Metric = 
                _parameters[i++, "Solve_A3_B1"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_A2"].Metric = 
                _parameters[i++, "Solve_A3_A2"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_B2"].Metric = 
                _parameters[i++, "Solve_A3_B2"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_A2_s"].Metric = 
                _parameters[i++, "Solve_A3_A2_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_B2_s"].Metric = 
                _parameters[i++, "Solve_A3_B2_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_A3"].Metric = 
                _parameters[i++, "Solve_A3_A3"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_B3"].Metric = 
                _parameters[i++, "Solve_A3_B3"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_A4"].Metric = 
                _parameters[i++, "Solve_A3_A4"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_B4"].Metric = 
                _parameters[i++, "Solve_A3_B4"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_A5"].Metric = 
                _parameters[i++, "Solve_A3_A5"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_B5"].Metric = 
                _parameters[i++, "Solve_A3_B5"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_A6"].Metric = 
                _parameters[i++, "Solve_A3_A6"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A3_B6"].Metric = 
                _parameters[i++, "Solve_A3_B6"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_D2_A1"].Metric = 
                _parameters[i++, "Solve_D2_A1"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_D2_B1"].Metric = 
                _parameters[i++, "Solve_D2_B1"].ToBeSolved ? metrics[j++] : 0;
            // The Az entries follow the registration order exactly, including 3AzS before 3AzC, so
            // the metric that lands here depends on the flags of all 49 parameters registered
            // before it.
            _parameters[i, "Solve_Az_AzC"].Metric = 
                _parameters[i++, "Solve_Az_AzC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_AzS"].Metric = 
                _parameters[i++, "Solve_Az_AzS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_AzC_s"].Metric = 
                _parameters[i++, "Solve_Az_AzC_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_AzS_s"].Metric = 
                _parameters[i++, "Solve_Az_AzS_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_2AzC"].Metric = 
                _parameters[i++, "Solve_Az_2AzC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_2AzS"].Metric = 
                _parameters[i++, "Solve_Az_2AzS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_3AzS"].Metric = 
                _parameters[i++, "Solve_Az_3AzS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_3AzC"].Metric = 
                _parameters[i++, "Solve_Az_3AzC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_4AzS"].Metric = 
                _parameters[i++, "Solve_Az_4AzS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_4AzC"].Metric = 
                _parameters[i++, "Solve_Az_4AzC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_5AzS"].Metric = 
                _parameters[i++, "Solve_Az_5AzS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_5AzC"].Metric = 
                _parameters[i++, "Solve_Az_5AzC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_6AzS"].Metric = 
                _parameters[i++, "Solve_Az_6AzS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_Az_6AzC"].Metric = 
                _parameters[i++, "Solve_Az_6AzC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_2AzC"].Metric = 
                _parameters[i++, "Solve_El_2AzC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_2AzS"].Metric = 
                _parameters[i++, "Solve_El_2AzS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_2AzC_s"].Metric = 
                _parameters[i++, "Solve_El_2AzC_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_2AzS_s"].Metric = 
                _parameters[i++, "Solve_El_2AzS_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_4AzC"].Metric = 
                _parameters[i++, "Solve_El_4AzC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_4AzS"].Metric = 
                _parameters[i++, "Solve_El_4AzS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_6AzC"].Metric = 
                _parameters[i++, "Solve_El_6AzC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_6AzS"].Metric = 
                _parameters[i++, "Solve_El_6AzS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_ElS"].Metric = 
                _parameters[i++, "Solve_El_ElS"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_ElC"].Metric = 
                _parameters[i++, "Solve_El_ElC"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_ElS_s"].Metric = 
                _parameters[i++, "Solve_El_ElS_s"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_El_ElC_s"].Metric = 
                _parameters[i++, "Solve_El_ElC_s"].ToBeSolved ? metrics[j++] : 0;
            // The Plus and Minus entries come last, so their metrics sit at the end of the compact
            // vector.
            _parameters[i, "Solve_A_Plus"].Metric = 
                _parameters[i++, "Solve_A_Plus"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_B_Plus"].Metric = 
                _parameters[i++, "Solve_B_Plus"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_D_Plus"].Metric = 
                _parameters[i++, "Solve_D_Plus"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_A_Minus"].Metric = 
                _parameters[i++, "Solve_A_Minus"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_B_Minus"].Metric = 
                _parameters[i++, "Solve_B_Minus"].ToBeSolved ? metrics[j++] : 0;
            _parameters[i, "Solve_C_Minus"].Metric = 
                _parameters[i++, "Solve_C_Minus"].ToBeSolved ? metrics[j++] : 0;
            // After this final statement j equals NbSolves(), the number of metrics entries
            // consumed.
            _parameters[i, "Solve_D_Minus"].Metric = 
                _parameters[i++, "Solve_D_Minus"].ToBeSolved ? metrics[j++] : 0;

        }

        /// <summary>
        /// Records, for each parameter, the baseline value and the value after applying the
        /// solver's result. A flagged parameter gets baseline plus the next solution entry; an
        /// unflagged one gets the baseline unchanged, so its ComputedValue equals its
        /// BeginningValue. The solution vector has the same compact layout as in SetMetrics and
        /// needs at least NbSolves() entries.
        /// </summary>
        public void SetComputedValues(AsiVectorN solution)
        {
            // Same i/j scheme as SetMetrics: i goes to every lookup, j advances only for flagged
            // parameters.
            int j = 0, i = 0;

            // Example: dA1 of 0.5 with Solve_A1 flagged and solution[0] of 0.02 gives a
            // ComputedValue of 0.52; unflagged, it stays 0.5.
            _parameters[i, "Solve_A1"].ComputedValue =
                _originalConfig.dA1 + (_parameters[i++, "Solve_A1"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A2"].ComputedValue = 
                _originalConfig.dA2 + (_parameters[i++, "Solve_A2"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3"].ComputedValue = 
                _originalConfig.dA3 + (_parameters[i++, "Solve_A3"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Ax"].ComputedValue = 
                _originalConfig.dAx + (_parameters[i++, "Solve_Ax"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Ay"].ComputedValue = 
                _originalConfig.dAy + (_parameters[i++, "Solve_Ay"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_s"].ComputedValue = 
                _originalConfig.dA1_s + (_parameters[i++, "Solve_A1_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A2_s"].ComputedValue = 
                _originalConfig.dA2_s + (_parameters[i++, "Solve_A2_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_s"].ComputedValue = 
                _originalConfig.dA3_s + (_parameters[i++, "Solve_A3_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Ax_s"].ComputedValue = 
                _originalConfig.dAx_s + (_parameters[i++, "Solve_Ax_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Ay_s"].ComputedValue = 
                _originalConfig.dAy_s + (_parameters[i++, "Solve_Ay_s"].ToBeSolved ? solution[j++] : 0);
            // The right-hand side reads _originalConfig rather than the working config, so
            // repeated calls with the same solution give the same values.
            _parameters[i, "Solve_D1"].ComputedValue = 
                _originalConfig.dD1 + (_parameters[i++, "Solve_D1"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_D2"].ComputedValue = 
                _originalConfig.dD2 + (_parameters[i++, "Solve_D2"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_D2_s"].ComputedValue = 
                _originalConfig.dD2_s + (_parameters[i++, "Solve_D2_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_X0"].ComputedValue = 
                _originalConfig.dX0 + (_parameters[i++, "Solve_X0"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Y0"].ComputedValue = 
                _originalConfig.dY0 + (_parameters[i++, "Solve_Y0"].ToBeSolved ? solution[j++] : 0);
            // Lower-case config fields are paired with upper-case parameter names from here on;
            // each pairing is written out by hand on each line.
            _parameters[i, "Solve_A1_A1"].ComputedValue = 
                _originalConfig.dA1_a1 + (_parameters[i++, "Solve_A1_A1"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_B1"].ComputedValue = 
                _originalConfig.dA1_b1 + (_parameters[i++, "Solve_A1_B1"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_A2"].ComputedValue = 
                _originalConfig.dA1_a2 + (_parameters[i++, "Solve_A1_A2"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_B2"].ComputedValue = 
                _originalConfig.dA1_b2 + (_parameters[i++, "Solve_A1_B2"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_A2_s"].ComputedValue = 
                _originalConfig.dA1_a2_s + (_parameters[i++, "Solve_A1_A2_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_B2_s"].ComputedValue = 
                _originalConfig.dA1_b2_s + (_parameters[i++, "Solve_A1_B2_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_A3"].ComputedValue = 
                _originalConfig.dA1_a3 + (_parameters[i++, "Solve_A1_A3"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_B3"].ComputedValue = 
                _originalConfig.dA1_b3 + (_parameters[i++, "Solve_A1_B3"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_A4"].ComputedValue = 
                _originalConfig.dA1_a4 + (_parameters[i++, "Solve_A1_A4"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_B4"].ComputedValue = 
                _originalConfig.dA1_b4 + (_parameters[i++, "Solve_A1_B4"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_A5"].ComputedValue = 
                _originalConfig.dA1_a5 + (_parameters[i++, "Solve_A1_A5"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_B5"].ComputedValue = 
                _originalConfig.dA1_b5 + (_parameters[i++, "Solve_A1_B5"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_A6"].ComputedValue = 
                _originalConfig.dA1_a6 + (_parameters[i++, "Solve_A1_A6"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A1_B6"].ComputedValue = 
                _originalConfig.dA1_b6 + (_parameters[i++, "Solve_A1_B6"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A2_A3"].ComputedValue = 
                _originalConfig.dA2_a3 + (_parameters[i++, "Solve_A2_A3"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A2_B3"].ComputedValue = 
                _originalConfig.dA2_b3 + (_parameters[i++, "Solve_A2_B3"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A2_A5"].ComputedValue = 
                _originalConfig.dA2_a5 + (_parameters[i++, "Solve_A2_A5"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A2_B5"].ComputedValue = 
                _originalConfig.dA2_b5 + (_parameters[i++, "Solve_A2_B5"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_A1"].ComputedValue = 
                _originalConfig.dA3_a1 + (_parameters[i++, "Solve_A3_A1"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_B1"].ComputedValue = 
                _originalConfig.dA3_b1 + (_parameters[i++, "Solve_A3_B1"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_A2"].ComputedValue = 
                _originalConfig.dA3_a2 + (_parameters[i++, "Solve_A3_A2"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_B2"].ComputedValue = 
                _originalConfig.dA3_b2 + (_parameters[i++, "Solve_A3_B2"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_A2_s"].ComputedValue = 
                _originalConfig.dA3_a2_s + (_parameters[i++, "Solve_A3_A2_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_B2_s"].ComputedValue = 
                _originalConfig.dA3_b2_s + (_parameters[i++, "Solve_A3_B2_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_A3"].ComputedValue = 
                _originalConfig.dA3_a3 + (_parameters[i++, "Solve_A3_A3"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_B3"].ComputedValue = 
                _originalConfig.dA3_b3 + (_parameters[i++, "Solve_A3_B3"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_A4"].ComputedValue = 
                _originalConfig.dA3_a4 + (_parameters[i++, "Solve_A3_A4"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_B4"].ComputedValue = 
                _originalConfig.dA3_b4 + (_parameters[i++, "Solve_A3_B4"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_A5"].ComputedValue = 
                _originalConfig.dA3_a5 + (_parameters[i++, "Solve_A3_A5"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_B5"].ComputedValue = 
                _originalConfig.dA3_b5 + (_parameters[i++, "Solve_A3_B5"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_A6"].ComputedValue = 
                _originalConfig.dA3_a6 + (_parameters[i++, "Solve_A3_A6"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A3_B6"].ComputedValue = 
                _originalConfig.dA3_b6 + (_parameters[i++, "Solve_A3_B6"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_D2_A1"].ComputedValue = 
                _originalConfig.dD2_a1 + (_parameters[i++, "Solve_D2_A1"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_D2_B1"].ComputedValue = 
                _originalConfig.dD2_b1 + (_parameters[i++, "Solve_D2_B1"].ToBeSolved ? solution[j++] : 0);
            // As in SetMetrics, the solution index for each Az entry is the number of flagged
            // parameters registered before it.
            _parameters[i, "Solve_Az_AzC"].ComputedValue = 
                _originalConfig.dAz_AzC + (_parameters[i++, "Solve_Az_AzC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_AzS"].ComputedValue = 
                _originalConfig.dAz_AzS + (_parameters[i++, "Solve_Az_AzS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_AzC_s"].ComputedValue = 
                _originalConfig.dAz_AzC_s + (_parameters[i++, "Solve_Az_AzC_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_AzS_s"].ComputedValue = 
                _originalConfig.dAz_AzS_s + (_parameters[i++, "Solve_Az_AzS_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_2AzC"].ComputedValue = 
                _originalConfig.dAz_2AzC + (_parameters[i++, "Solve_Az_2AzC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_2AzS"].ComputedValue = 
                _originalConfig.dAz_2AzS + (_parameters[i++, "Solve_Az_2AzS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_3AzS"].ComputedValue = 
                _originalConfig.dAz_3AzS + (_parameters[i++, "Solve_Az_3AzS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_3AzC"].ComputedValue = 
                _originalConfig.dAz_3AzC + (_parameters[i++, "Solve_Az_3AzC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_4AzS"].ComputedValue = 
                _originalConfig.dAz_4AzS + (_parameters[i++, "Solve_Az_4AzS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_4AzC"].ComputedValue = 
                _originalConfig.dAz_4AzC + (_parameters[i++, "Solve_Az_4AzC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_5AzS"].ComputedValue = 
                _originalConfig.dAz_5AzS + (_parameters[i++, "Solve_Az_5AzS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_5AzC"].ComputedValue = 
                _originalConfig.dAz_5AzC + (_parameters[i++, "Solve_Az_5AzC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_6AzS"].ComputedValue = 
                _originalConfig.dAz_6AzS + (_parameters[i++, "Solve_Az_6AzS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_Az_6AzC"].ComputedValue = 
                _originalConfig.dAz_6AzC + (_parameters[i++, "Solve_Az_6AzC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_2AzC"].ComputedValue = 
                _originalConfig.dEl_2AzC + (_parameters[i++, "Solve_El_2AzC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_2AzS"].ComputedValue = 
                _originalConfig.dEl_2AzS + (_parameters[i++, "Solve_El_2AzS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_2AzC_s"].ComputedValue = 
                _originalConfig.dEl_2AzC_s + (_parameters[i++, "Solve_El_2AzC_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_2AzS_s"].ComputedValue = 
                _originalConfig.dEl_2AzS_s + (_parameters[i++, "Solve_El_2AzS_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_4AzC"].ComputedValue = 
                _originalConfig.dEl_4AzC + (_parameters[i++, "Solve_El_4AzC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_4AzS"].ComputedValue = 
                _originalConfig.dEl_4AzS + (_parameters[i++, "Solve_El_4AzS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_6AzC"].ComputedValue = 
                _originalConfig.dEl_6AzC + (_parameters[i++, "Solve_El_6AzC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_6AzS"].ComputedValue = 
                _originalConfig.dEl_6AzS + (_parameters[i++, "Solve_El_6AzS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_ElS"].ComputedValue = 
                _originalConfig.dEl_ElS + (_parameters[i++, "Solve_El_ElS"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_ElC"].ComputedValue = 
                _originalConfig.dEl_ElC + (_parameters[i++, "Solve_El_ElC"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_ElS_s"].ComputedValue = 
                _originalConfig.dEl_ElS_s + (_parameters[i++, "Solve_El_ElS_s"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_El_ElC_s"].ComputedValue = 
                _originalConfig.dEl_ElC_s + (_parameters[i++, "Solve_El_ElC_s"].ToBeSolved ? solution[j++] : 0);
            // The Plus and Minus results take the last entries of the solution vector.
            _parameters[i, "Solve_A_Plus"].ComputedValue = 
                _originalConfig.dA_plus + (_parameters[i++, "Solve_A_Plus"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_B_Plus"].ComputedValue = 
                _originalConfig.dB_plus + (_parameters[i++, "Solve_B_Plus"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_D_Plus"].ComputedValue = 
                _originalConfig.dD_plus + (_parameters[i++, "Solve_D_Plus"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_A_Minus"].ComputedValue = 
                _originalConfig.dA_minus + (_parameters[i++, "Solve_A_Minus"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_B_Minus"].ComputedValue = 
                _originalConfig.dB_minus + (_parameters[i++, "Solve_B_Minus"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_C_Minus"].ComputedValue = 
                _originalConfig.dC_minus + (_parameters[i++, "Solve_C_Minus"].ToBeSolved ? solution[j++] : 0);
            _parameters[i, "Solve_D_Minus"].ComputedValue = 
                _originalConfig.dD_minus + (_parameters[i++, "Solve_D_Minus"].ToBeSolved ? solution[j++] : 0);

            // i restarts at zero because the second pass walks the same list from the top; j is
            // not reset, since no solution entries are read below.
            i = 0;
            // Every parameter, flagged or not, gets its baseline as BeginningValue, so callers can
            // compare it with ComputedValue to see how far the solve moved it.
            _parameters[i++, "Solve_A1"].BeginningValue = _originalConfig.dA1;
            _parameters[i++, "Solve_A2"].BeginningValue = _originalConfig.dA2;
            _parameters[i++, "Solve_A3"].BeginningValue = _originalConfig.dA3;
            _parameters[i++, "Solve_Ax"].BeginningValue = _originalConfig.dAx;
            _parameters[i++, "Solve_Ay"].BeginningValue = _originalConfig.dAy;
            _parameters[i++, "Solve_A1_s"].BeginningValue = _originalConfig.dA1_s;
            _parameters[i++, "Solve_A2_s"].BeginningValue = _originalConfig.dA2_s;
            _parameters[i++, "Solve_A3_s"].BeginningValue = _originalConfig.dA3_s;
            _parameters[i++, "Solve_Ax_s"].BeginningValue = _originalConfig.dAx_s;
            _parameters[i++, "Solve_Ay_s"].BeginningValue = _originalConfig.dAy_s;
            _parameters[i++, "Solve_D1"].BeginningValue = _originalConfig.dD1;
            _parameters[i++, "Solve_D2"].BeginningValue = _originalConfig.dD2;
            _parameters[i++, "Solve_D2_s"].BeginningValue = _originalConfig.dD2_s;
            _parameters[i++, "Solve_X0"].BeginningValue = _originalConfig.dX0;
            _parameters[i++, "Solve_Y0"].BeginningValue = _originalConfig.dY0;
            _parameters[i++, "Solve_A1_A1"].BeginningValue = _originalConfig.dA1_a1;
            _parameters[i++, "Solve_A1_B1"].BeginningValue = _originalConfig.dA1_b1;
            _parameters[i++, "Solve_A1_A2"].BeginningValue = _originalConfig.dA1_a2;
            _parameters[i++, "Solve_A1_B2"].BeginningValue = _originalConfig.dA1_b2;
            _parameters[i++, "Solve_A1_A2_s"].BeginningValue = _originalConfig.dA1_a2_s;
            _parameters[i++, "Solve_A1_B2_s"].BeginningValue = _originalConfig.dA1_b2_s;
            _parameters[i++, "Solve_A1_A3"].BeginningValue = _originalConfig.dA1_a3;
            _parameters[i++, "Solve_A1_B3"].BeginningValue = _originalConfig.dA1_b3;
            _parameters[i++, "Solve_A1_A4"].BeginningValue = _originalConfig.dA1_a4;
            _parameters[i++, "Solve_A1_B4"].BeginningValue = _originalConfig.dA1_b4;
            _parameters[i++, "Solve_A1_A5"].BeginningValue = _originalConfig.dA1_a5;
            _parameters[i++, "Solve_A1_B5"].BeginningValue = _originalConfig.dA1_b5;
            _parameters[i++, "Solve_A1_A6"].BeginningValue = _originalConfig.dA1_a6;
            _parameters[i++, "Solve_A1_B6"].BeginningValue = _originalConfig.dA1_b6;
            _parameters[i++, "Solve_A2_A3"].BeginningValue = _originalConfig.dA2_a3;
            _parameters[i++, "Solve_A2_B3"].BeginningValue = _originalConfig.dA2_b3;
            _parameters[i++, "Solve_A2_A5"].BeginningValue = _originalConfig.dA2_a5;
            _parameters[i++, "Solve_A2_B5"].BeginningValue = _originalConfig.dA2_b5;
            _parameters[i++, "Solve_A3_A1"].BeginningValue = _originalConfig.dA3_a1;
            _parameters[i++, "Solve_A3_B1"].BeginningValue = _originalConfig.dA3_b1;
            _parameters[i++, "Solve_A3_A2"].BeginningValue = _originalConfig.dA3_a2;
            _parameters[i++, "Solve_A3_B2"].BeginningValue = _originalConfig.dA3_b2;
            _parameters[i++, "Solve_A3_A2_s"].BeginningValue = _originalConfig.dA3_a2_s;
            _parameters[i++, "Solve_A3_B2_s"].BeginningValue = _originalConfig.dA3_b2_s;
            _parameters[i++, "Solve_A3_A3"].BeginningValue = _originalConfig.dA3_a3;
            _parameters[i++, "Solve_A3_B3"].BeginningValue = _originalConfig.dA3_b3;
            _parameters[i++, "Solve_A3_A4"].BeginningValue = _originalConfig.dA3_a4;
            _parameters[i++, "Solve_A3_B4"].BeginningValue = _originalConfig.dA3_b4;
            _parameters[i++, "Solve_A3_A5"].BeginningValue = _originalConfig.dA3_a5;
            _parameters[i++, "Solve_A3_B5"].BeginningValue = _originalConfig.dA3_b5;
            _parameters[i++, "Solve_A3_A6"].BeginningValue = _originalConfig.dA3_a6;
            _parameters[i++, "Solve_A3_B6"].BeginningValue = _originalConfig.dA3_b6;
            _parameters[i++, "Solve_D2_A1"].BeginningValue = _originalConfig.dD2_a1;
            _parameters[i++, "Solve_D2_B1"].BeginningValue = _originalConfig.dD2_b1;
            // The baseline copies follow the same name order as above; a name placed differently
            // here still receives its own field, but keeping the order equal keeps the i argument
            // in step.
            _parameters[i++, "Solve_Az_AzC"].BeginningValue = _originalConfig.dAz_AzC;
            _parameters[i++, "Solve_Az_AzS"].BeginningValue = _originalConfig.dAz_AzS;
            _parameters[i++, "Solve_Az_AzC_s"].BeginningValue = _originalConfig.dAz_AzC_s;
            _parameters[i++, "Solve_Az_AzS_s"].BeginningValue = _originalConfig.dAz_AzS_s;
            _parameters[i++, "Solve_Az_2AzC"].BeginningValue = _originalConfig.dAz_2AzC;
            _parameters[i++, "Solve_Az_2AzS"].BeginningValue = _originalConfig.dAz_2AzS;
            _parameters[i++, "Solve_Az_3AzS"].BeginningValue = _originalConfig.dAz_3AzS;
            _parameters[i++, "Solve_Az_3AzC"].BeginningValue = _originalConfig.dAz_3AzC;
            _parameters[i++, "Solve_Az_4AzS"].BeginningValue = _originalConfig.dAz_4AzS;
            _parameters[i++, "Solve_Az_4AzC"].BeginningValue = _originalConfig.dAz_4AzC;
            _parameters[i++, "Solve_Az_5AzS"].BeginningValue = _originalConfig.dAz_5AzS;
            _parameters[i++, "Solve_Az_5AzC"].BeginningValue = _originalConfig.dAz_5AzC;
            _parameters[i++, "Solve_Az_6AzS"].BeginningValue = _originalConfig.dAz_6AzS;
            _parameters[i++, "Solve_Az_6AzC"].BeginningValue = _originalConfig.dAz_6AzC;
            _parameters[i++, "Solve_El_2AzC"].BeginningValue = _originalConfig.dEl_2AzC;
            _parameters[i++, "Solve_El_2AzS"].BeginningValue = _originalConfig.dEl_2AzS;
            _parameters[i++, "Solve_El_2AzC_s"].BeginningValue = _originalConfig.dEl_2AzC_s;
            _parameters[i++, "Solve_El_2AzS_s"].BeginningValue = _originalConfig.dEl_2AzS_s;
            _parameters[i++, "Solve_El_4AzC"].BeginningValue = _originalConfig.dEl_4AzC;
            _parameters[i++, "Solve_El_4AzS"].BeginningValue = _originalConfig.dEl_4AzS;
            _parameters[i++, "Solve_El_6AzC"].BeginningValue = _originalConfig.dEl_6AzC;
            _parameters[i++, "Solve_El_6AzS"].BeginningValue = _originalConfig.dEl_6AzS;
            _parameters[i++, "Solve_El_ElS"].BeginningValue = _originalConfig.dEl_ElS;
            _parameters[i++, "Solve_El_ElC"].BeginningValue = _originalConfig.dEl_ElC;
            _parameters[i++, "Solve_El_ElS_s"].BeginningValue = _originalConfig.dEl_ElS_s;
            _parameters[i++, "Solve_El_ElC_s"].BeginningValue = _originalConfig.dEl_ElC_s;
            _parameters[i++, "Solve_A_Plus"].BeginningValue = _originalConfig.dA_plus;
            _parameters[i++, "Solve_B_Plus"].BeginningValue = _originalConfig.dB_plus;
            _parameters[i++, "Solve_D_Plus"].BeginningValue = _originalConfig.dD_plus;
            _parameters[i++, "Solve_A_Minus"].BeginningValue = _originalConfig.dA_minus;
            _parameters[i++, "Solve_B_Minus"].BeginningValue = _originalConfig.dB_minus;
            _parameters[i++, "Solve_C_Minus"].BeginningValue = _originalConfig.dC_minus;
            // After this pass every registered parameter has both a BeginningValue and a
            // ComputedValue from the same baseline.
            _parameters[i++, "Solve_D_Minus"].BeginningValue = _originalConfig.dD_minus;
        }

        /// <summary>
        /// Writes baseline plus current deltas into every listed field of config, so the target
        /// ends up matching the baseline on all unflagged fields and on dTc. Fields not named here
        /// keep whatever config already had. Because each value is rebuilt from _originalConfig,
        /// repeated calls with the same deltas produce the same config rather than stacking
        /// offsets. Requires SetDeltas first whenever any parameter is flagged, and _deltas must
        /// then hold at least NbSolves() entries. Example: with only Solve_A1 and Solve_X0 flagged
        /// and deltas [0.1, -2], dA1 becomes baseline plus 0.1, and dX0 becomes baseline minus 2.
        /// </summary>
        public void LoadConfigWithDeltas(TMapper config)
        {
            // Here each lookup happens once per line, so i++ on each line advances i by exactly
            // one per parameter.
            int j = 0, i = 0;

            // The conditional reads _deltas only for flagged parameters, so with nothing flagged
            // this method never touches _deltas and works even when it is null.
            config.dA1 = _originalConfig.dA1 +(_parameters[i++, "Solve_A1"].ToBeSolved ? _deltas[j++] : 0);
            config.dA2 = _originalConfig.dA2 +(_parameters[i++, "Solve_A2"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3 = _originalConfig.dA3 +(_parameters[i++, "Solve_A3"].ToBeSolved ? _deltas[j++] : 0);
            config.dAx = _originalConfig.dAx +(_parameters[i++, "Solve_Ax"].ToBeSolved ? _deltas[j++] : 0);
            config.dAy = _originalConfig.dAy +(_parameters[i++, "Solve_Ay"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_s = _originalConfig.dA1_s +(_parameters[i++, "Solve_A1_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dA2_s = _originalConfig.dA2_s +(_parameters[i++, "Solve_A2_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_s = _originalConfig.dA3_s +(_parameters[i++, "Solve_A3_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dAx_s = _originalConfig.dAx_s +(_parameters[i++, "Solve_Ax_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dAy_s = _originalConfig.dAy_s +(_parameters[i++, "Solve_Ay_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dD1 = _originalConfig.dD1 +(_parameters[i++, "Solve_D1"].ToBeSolved ? _deltas[j++] : 0);
            config.dD2 = _originalConfig.dD2 +(_parameters[i++, "Solve_D2"].ToBeSolved ? _deltas[j++] : 0);
            config.dD2_s = _originalConfig.dD2_s +(_parameters[i++, "Solve_D2_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dX0 = _originalConfig.dX0 +(_parameters[i++, "Solve_X0"].ToBeSolved ? _deltas[j++] : 0);
            config.dY0 = _originalConfig.dY0 +(_parameters[i++, "Solve_Y0"].ToBeSolved ? _deltas[j++] : 0);
            // Same compact indexing: the delta used here is the next unread entry, not an entry
            // tied to a fixed slot for Solve_A1_A1.
            config.dA1_a1 = _originalConfig.dA1_a1 +(_parameters[i++, "Solve_A1_A1"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_b1 = _originalConfig.dA1_b1 +(_parameters[i++, "Solve_A1_B1"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_a2 = _originalConfig.dA1_a2 +(_parameters[i++, "Solve_A1_A2"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_b2 = _originalConfig.dA1_b2 +(_parameters[i++, "Solve_A1_B2"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_a2_s = _originalConfig.dA1_a2_s +(_parameters[i++, "Solve_A1_A2_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_b2_s = _originalConfig.dA1_b2_s +(_parameters[i++, "Solve_A1_B2_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_a3 = _originalConfig.dA1_a3 +(_parameters[i++, "Solve_A1_A3"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_b3 = _originalConfig.dA1_b3 +(_parameters[i++, "Solve_A1_B3"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_a4 = _originalConfig.dA1_a4 +(_parameters[i++, "Solve_A1_A4"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_b4 = _originalConfig.dA1_b4 +(_parameters[i++, "Solve_A1_B4"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_a5 = _originalConfig.dA1_a5 +(_parameters[i++, "Solve_A1_A5"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_b5 = _originalConfig.dA1_b5 +(_parameters[i++, "Solve_A1_B5"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_a6 = _originalConfig.dA1_a6 +(_parameters[i++, "Solve_A1_A6"].ToBeSolved ? _deltas[j++] : 0);
            config.dA1_b6 = _originalConfig.dA1_b6 +(_parameters[i++, "Solve_A1_B6"].ToBeSolved ? _deltas[j++] : 0);
            config.dA2_a3 = _originalConfig.dA2_a3 +(_parameters[i++, "Solve_A2_A3"].ToBeSolved ? _deltas[j++] : 0);
            config.dA2_b3 = _originalConfig.dA2_b3 +(_parameters[i++, "Solve_A2_B3"].ToBeSolved ? _deltas[j++] : 0);
            config.dA2_a5 = _originalConfig.dA2_a5 +(_parameters[i++, "Solve_A2_A5"].ToBeSolved ? _deltas[j++] : 0);
            config.dA2_b5 = _originalConfig.dA2_b5 +(_parameters[i++, "Solve_A2_B5"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_a1 = _originalConfig.dA3_a1 +(_parameters[i++, "Solve_A3_A1"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_b1 = _originalConfig.dA3_b1 +(_parameters[i++, "Solve_A3_B1"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_a2 = _originalConfig.dA3_a2 +(_parameters[i++, "Solve_A3_A2"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_b2 = _originalConfig.dA3_b2 +(_parameters[i++, "Solve_A3_B2"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_a2_s = _originalConfig.dA3_a2_s +(_parameters[i++, "Solve_A3_A2_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_b2_s = _originalConfig.dA3_b2_s +(_parameters[i++, "Solve_A3_B2_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_a3 = _originalConfig.dA3_a3 +(_parameters[i++, "Solve_A3_A3"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_b3 = _originalConfig.dA3_b3 +(_parameters[i++, "Solve_A3_B3"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_a4 = _originalConfig.dA3_a4 +(_parameters[i++, "Solve_A3_A4"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_b4 = _originalConfig.dA3_b4 +(_parameters[i++, "Solve_A3_B4"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_a5 = _originalConfig.dA3_a5 +(_parameters[i++, "Solve_A3_A5"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_b5 = _originalConfig.dA3_b5 +(_parameters[i++, "Solve_A3_B5"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_a6 = _originalConfig.dA3_a6 +(_parameters[i++, "Solve_A3_A6"].ToBeSolved ? _deltas[j++] : 0);
            config.dA3_b6 = _originalConfig.dA3_b6 +(_parameters[i++, "Solve_A3_B6"].ToBeSolved ? _deltas[j++] : 0);
            config.dD2_a1 = _originalConfig.dD2_a1 +(_parameters[i++, "Solve_D2_A1"].ToBeSolved ? _deltas[j++] : 0);
            config.dD2_b1 = _originalConfig.dD2_b1 +(_parameters[i++, "Solve_D2_B1"].ToBeSolved ? _deltas[j++] : 0);
            // The Az and El fields use the same registration order as the constructor, so the
            // deltas vector has to be laid out in that order, 3AzS before 3AzC included.
            config.dAz_AzC = _originalConfig.dAz_AzC +(_parameters[i++, "Solve_Az_AzC"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_AzS = _originalConfig.dAz_AzS +(_parameters[i++, "Solve_Az_AzS"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_AzC_s = _originalConfig.dAz_AzC_s +(_parameters[i++, "Solve_Az_AzC_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_AzS_s = _originalConfig.dAz_AzS_s +(_parameters[i++, "Solve_Az_AzS_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_2AzC = _originalConfig.dAz_2AzC +(_parameters[i++, "Solve_Az_2AzC"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_2AzS = _originalConfig.dAz_2AzS +(_parameters[i++, "Solve_Az_2AzS"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_3AzS = _originalConfig.dAz_3AzS +(_parameters[i++, "Solve_Az_3AzS"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_3AzC = _originalConfig.dAz_3AzC +(_parameters[i++, "Solve_Az_3AzC"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_4AzS = _originalConfig.dAz_4AzS +(_parameters[i++, "Solve_Az_4AzS"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_4AzC = _originalConfig.dAz_4AzC +(_parameters[i++, "Solve_Az_4AzC"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_5AzS = _originalConfig.dAz_5AzS +(_parameters[i++, "Solve_Az_5AzS"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_5AzC = _originalConfig.dAz_5AzC +(_parameters[i++, "Solve_Az_5AzC"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_6AzS = _originalConfig.dAz_6AzS +(_parameters[i++, "Solve_Az_6AzS"].ToBeSolved ? _deltas[j++] : 0);
            config.dAz_6AzC = _originalConfig.dAz_6AzC +(_parameters[i++, "Solve_Az_6AzC"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_2AzC = _originalConfig.dEl_2AzC +(_parameters[i++, "Solve_El_2AzC"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_2AzS = _originalConfig.dEl_2AzS +(_parameters[i++, "Solve_El_2AzS"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_2AzC_s = _originalConfig.dEl_2AzC_s +(_parameters[i++, "Solve_El_2AzC_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_2AzS_s = _originalConfig.dEl_2AzS_s +(_parameters[i++, "Solve_El_2AzS_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_4AzC = _originalConfig.dEl_4AzC +(_parameters[i++, "Solve_El_4AzC"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_4AzS = _originalConfig.dEl_4AzS +(_parameters[i++, "Solve_El_4AzS"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_6AzC = _originalConfig.dEl_6AzC +(_parameters[i++, "Solve_El_6AzC"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_6AzS = _originalConfig.dEl_6AzS +(_parameters[i++, "Solve_El_6AzS"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_ElS = _originalConfig.dEl_ElS +(_parameters[i++, "Solve_El_ElS"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_ElC = _originalConfig.dEl_ElC +(_parameters[i++, "Solve_El_ElC"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_ElS_s = _originalConfig.dEl_ElS_s +(_parameters[i++, "Solve_El_ElS_s"].ToBeSolved ? _deltas[j++] : 0);
            config.dEl_ElC_s = _originalConfig.dEl_ElC_s +(_parameters[i++, "Solve_El_ElC_s"].ToBeSolved ? _deltas[j++] : 0);
            // The Plus and Minus offsets are read from the tail of the deltas vector.
            config.dA_plus = _originalConfig.dA_plus +(_parameters[i++, "Solve_A_Plus"].ToBeSolved ? _deltas[j++] : 0);
            config.dB_plus = _originalConfig.dB_plus +(_parameters[i++, "Solve_B_Plus"].ToBeSolved ? _deltas[j++] : 0);
            config.dD_plus = _originalConfig.dD_plus +(_parameters[i++, "Solve_D_Plus"].ToBeSolved ? _deltas[j++] : 0);
            config.dA_minus = _originalConfig.dA_minus +(_parameters[i++, "Solve_A_Minus"].ToBeSolved ? _deltas[j++] : 0);
            config.dB_minus = _originalConfig.dB_minus +(_parameters[i++, "Solve_B_Minus"].ToBeSolved ? _deltas[j++] : 0);
            config.dC_minus = _originalConfig.dC_minus +(_parameters[i++, "Solve_C_Minus"].ToBeSolved ? _deltas[j++] : 0);
            config.dD_minus = _originalConfig.dD_minus +(_parameters[i++, "Solve_D_Minus"].ToBeSolved ? _deltas[j++] : 0);
            // dTc has no solving parameter and is copied from the baseline as is, so a target
            // config passed in with a different dTc has it overwritten.
            config.dTc = _originalConfig.dTc;
        }

        /// <summary>
        /// Stores the offsets used by LoadConfigWithDeltas and CompensatedPoint; the vector must
        /// follow the compact flagged-parameter layout described in SetMetrics.
        /// </summary>
        public void SetDeltas(AsiVectorN deltas)
        {
            // A null argument is replaced with a new one-element vector rather than stored as
            // null; otherwise the stored value is what deltas.Clone() returns, cast to AsiVectorN,
            // not the caller's reference.
            _deltas = deltas == null ? new AsiVectorN(1) : deltas.Clone() as AsiVectorN;
        }
        /// <summary>
        /// Counts the flagged parameters by name, giving the vector length that SetMetrics,
        /// SetComputedValues and LoadConfigWithDeltas consume. With the collection built by the
        /// constructors it matches NonViewSolvingParameters().Count, since both look at the same
        /// registered parameters.
        /// </summary>
        public int NbSolves()
        {
            // j is the running total; each flagged name adds one, and nothing else changes it.
            int j = 0;
            // These lookups use the single-argument indexer by name only, unlike the methods
            // above, so their order does not affect the result; each name is still listed once.
            if (_parameters["Solve_A1"].ToBeSolved)
                j++;
            if (_parameters["Solve_A2"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3"].ToBeSolved)
                j++;
            if (_parameters["Solve_Ax"].ToBeSolved)
                j++;
            if (_parameters["Solve_Ay"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_A2_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_Ax_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_Ay_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_D1"].ToBeSolved)
                j++;
            if (_parameters["Solve_D2"].ToBeSolved)
                j++;
            if (_parameters["Solve_D2_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_X0"].ToBeSolved)
                j++;
            if (_parameters["Solve_Y0"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_A1"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_B1"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_A2"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_B2"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_A2_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_B2_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_A3"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_B3"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_A4"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_B4"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_A5"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_B5"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_A6"].ToBeSolved)
                j++;
            if (_parameters["Solve_A1_B6"].ToBeSolved)
                j++;
            if (_parameters["Solve_A2_A3"].ToBeSolved)
                j++;
            if (_parameters["Solve_A2_B3"].ToBeSolved)
                j++;
            if (_parameters["Solve_A2_A5"].ToBeSolved)
                j++;
            if (_parameters["Solve_A2_B5"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_A1"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_B1"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_A2"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_B2"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_A2_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_B2_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_A3"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_B3"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_A4"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_B4"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_A5"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_B5"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_A6"].ToBeSolved)
                j++;
            if (_parameters["Solve_A3_B6"].ToBeSolved)
                j++;
            if (_parameters["Solve_D2_A1"].ToBeSolved)
                j++;
            if (_parameters["Solve_D2_B1"].ToBeSolved)
                j++;
            // The Az and El names are counted the same way; a parameter registered in the
            // constructor but left out of this list would make the count too small for the vectors
            // the other methods read.
            if (_parameters["Solve_Az_AzC"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_AzS"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_AzC_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_AzS_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_2AzC"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_2AzS"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_3AzS"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_3AzC"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_4AzS"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_4AzC"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_5AzS"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_5AzC"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_6AzS"].ToBeSolved)
                j++;
            if (_parameters["Solve_Az_6AzC"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_2AzC"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_2AzS"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_2AzC_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_2AzS_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_4AzC"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_4AzS"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_6AzC"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_6AzS"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_ElS"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_ElC"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_ElS_s"].ToBeSolved)
                j++;
            if (_parameters["Solve_El_ElC_s"].ToBeSolved)
                j++;
            // The last seven names are the Plus and Minus parameters, whose entries sit at the end
            // of every compact vector.
            if (_parameters["Solve_A_Plus"].ToBeSolved)
                j++;
            if (_parameters["Solve_B_Plus"].ToBeSolved)
                j++;
            if (_parameters["Solve_D_Plus"].ToBeSolved)
                j++;
            if (_parameters["Solve_A_Minus"].ToBeSolved)
                j++;
            if (_parameters["Solve_B_Minus"].ToBeSolved)
                j++;
            if (_parameters["Solve_C_Minus"].ToBeSolved)
                j++;
            if (_parameters["Solve_D_Minus"].ToBeSolved)
                j++;
            // Example: with Solve_A1, Solve_X0 and Solve_El_ElC flagged this returns 3, and
            // metrics, solution and deltas each need three entries in that order: A1, X0, El_ElC.
            return j;
        }
    }
}
