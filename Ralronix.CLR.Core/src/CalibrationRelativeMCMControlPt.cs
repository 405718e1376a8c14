/*
 * Checks how well a set of calibration parameters fits measured control points. Several control
 * points can share one list of measurements. Each point picks its own entry, and optionally a
 * partner entry, by index. It then compares the compensated positions with the nominal ones, each
 * measured from a centre of gravity. CalibrationRelativeMCMNewtonRaphson loads a trial vector into
 * the shared parameters through SetDeltas. It then stacks every control point's residuals into the
 * function vector that its solver base class works on. RMS reports the spread of those same
 * residuals for the parameters as they currently stand.
 */
using System.Collections.Generic;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
    /// <summary>
    /// One control point: an index into a measurement list plus an optional partner index. The
    /// constructor stores the list reference itself, so several control points can share one list.
    /// </summary>
    public class CalibrationRelativeMCMControlPt
    {
        int _viewIndex = 0;
        int _ptIndex = 0;
        /// <summary>
        /// Position of this point's own measurement inside _unCompData. UnComp and
        /// CalculateErrorValues index with it, so it must be in range.
        /// </summary>
        int _uncompIndex = 0;
        /// <summary>
        /// Index of the partner measurement in the same list; a negative value means there is no
        /// partner.
        /// </summary>
        int _partnerIndex = 0;
        List<CalDriveFileMeasurement> _unCompData = null;

        public CalibrationRelativeMCMControlPt(int viewIndex, int ptIndex, int uncompIndex, int partnerIndex, List<CalDriveFileMeasurement> unCompensated)
        {
            _viewIndex = viewIndex;
            _ptIndex = ptIndex;
            _uncompIndex = uncompIndex;
            _unCompData = unCompensated;
            _partnerIndex = partnerIndex;
        }

        public int ViewIndex { get { return _viewIndex; } }
        public int PointIndex { get { return _ptIndex; } }
        /// <summary>
        /// Returns null when _partnerIndex is negative.
        /// </summary>
        public CalDriveFileMeasurement Partner
        {
            get
            {
                CalDriveFileMeasurement partner = null;
                if (_partnerIndex >= 0)
                {
                    partner = _unCompData[_partnerIndex];
                }

                return partner;
            }
        }

        /// <summary>
        /// Averages PointNom over the selected measurements: FrontSite entries when includeFront is
        /// set, the other entries when includeBack is set, and all of them when both are set.
        /// Example: fronts at (0,0,0) and (2,0,0) plus a back at (4,0,0), with only includeFront
        /// set, give (1,0,0).
        /// </summary>
        public AsiPoint3D GetCogNominal(bool includeFront, bool includeBack)
        {
            AsiPoint3D nomCOG = new  AsiPoint3D();
            int nTtl = 0;
            for (int i = 0; i < _unCompData.Count; i++)
            {
                if (includeFront && _unCompData[i].FrontSite)
                {
                    nomCOG += _unCompData[i].PointNom;
                    nTtl++;
                }
                if (includeBack && !_unCompData[i].FrontSite)
                {
                    nomCOG += _unCompData[i].PointNom;
                    nTtl++;
                }
            }
            // nTtl counts only the selected entries, so if no flag is set or nothing matches, the
            // divisor is zero.
            nomCOG /= (double)nTtl;
            return nomCOG;
        }

        /// <summary>
        /// Uses the same selection as GetCogNominal, but first passes each measurement through
        /// parameters.CompensatedPoint, so the centre follows the current parameter values.
        /// </summary>
        public AsiPoint3D GetCogActual(CalibrationRelativeMCMParameters parameters, bool includeFront, bool includeBack)
        {
            AsiPoint3D actCOG = new AsiPoint3D();
            int nTtl = 0;
            for (int i = 0; i < _unCompData.Count; i++)
            {
                if (includeFront && _unCompData[i].FrontSite)
                {
                    AsiPoint3D act = parameters.CompensatedPoint(_unCompData[i]);
                    actCOG += act;
                    nTtl++;
                }
                if (includeBack && !_unCompData[i].FrontSite)
                {
                    AsiPoint3D act = parameters.CompensatedPoint(_unCompData[i]);
                    actCOG += act;
                    nTtl++;
                }
            }
            actCOG /= (double)nTtl;

            return actCOG;
        }

        /// <summary>
        /// Computes residuals for one control point from the parameters' current state. Returns
        /// true with partner offsets in dx, dy, dz when a partner exists; otherwise those stay zero
        /// and it returns false.
        /// </summary>
        public bool CalculateErrorValues(CalibrationRelativeMCMParameters parameters, out double distError, out double dx, out double dy, out double dz)
        {
            AsiPoint3D nomCOG = new AsiPoint3D();
            AsiPoint3D actCOG = new AsiPoint3D();
            // used in case we have a partner
            AsiPoint3D us = new AsiPoint3D();
            AsiPoint3D partner = new AsiPoint3D();

            for (int i = 0; i < _unCompData.Count; i++)
            {
                // Every measurement is compensated because all of them feed the centre; the own
                // and partner entries are captured along the way.
                AsiPoint3D act = parameters.CompensatedPoint(_unCompData[i]);
                if (i == _uncompIndex)
                {
                    us = act;
                }
                if (i == _partnerIndex)
                {
                    partner = act;
                }

                nomCOG += _unCompData[i].PointNom;
                actCOG += act;
            }

            // Unlike GetCogNominal and GetCogActual, this centre always averages every
            // measurement, front and back.
            nomCOG /= (double)_unCompData.Count;
            actCOG /= (double)_unCompData.Count;
            // The compensated distance from the actual centre minus the nominal distance from the
            // nominal centre. Example: nominal 1.000 and compensated 1.002 give 0.002.
            distError = actCOG.Distance(us) - nomCOG.Distance(_unCompData[_uncompIndex].PointNom);
            dx = 0.0;
            dy = 0.0;
            dz = 0.0;

            bool hasPartner = false;
            // The offset is this point's compensated position minus the partner's compensated
            // position.
            if (_partnerIndex >= 0)
            {
                hasPartner = true;

                dx = us.X - partner.X;
                dy = us.Y - partner.Y;
                dz = us.Z - partner.Z;
            }

            return hasPartner;
        }

        public CalDriveFileMeasurement UnComp
        {
            get
            {
                return _unCompData[_uncompIndex];
            }
        }

    }

    /// <summary>
    /// Newton-Raphson model whose unknowns are the NbSolves parameter deltas. numEqns must match
    /// the residual layout that FillFunc writes: four per partnered control point and one per other
    /// point. Example: three points, one of them partnered, need 6 equations.
    /// </summary>
    class CalibrationRelativeMCMNewtonRaphson : AsiNewtonRaphsonSolver
    {
        /// <summary>
        /// Convergence threshold and iteration cap handed to the solver base class.
        /// </summary>
        const double CALIBRATION_STOP_CONDITION = 0.0000001;
        const int CALIBRATION_MAX_NEWTON_LOOPS = 200;

        List<CalibrationRelativeMCMControlPt> _controlPtList = null;
        CalibrationRelativeMCMParameters _parameters = null;        

        public CalibrationRelativeMCMNewtonRaphson(int numEqns, CalibrationRelativeMCMParameters parameters, List<CalibrationRelativeMCMControlPt> controlPtList) :
            base(numEqns, parameters.NbSolves(), CALIBRATION_STOP_CONDITION, CALIBRATION_MAX_NEWTON_LOOPS, true, new AsiJacobianAndFCol())
        {
            _controlPtList = controlPtList;
            _parameters = parameters;
        }
        /// <summary>
        /// Feeds the same residuals as FillFunc into AsiStat and returns its RMS. It uses whatever
        /// deltas were last set on the parameters; it never calls SetDeltas itself.
        /// </summary>
        public double RMS()
        {
            AsiStat stat = new  AsiStat();
            AsiVectorN fit = new AsiVectorN(_parameters.NbSolves());
            for (int i = 0; i < _controlPtList.Count; i++)
            {
                double diff = 0.0;
                double dx = 0.0;
                double dy = 0.0;
                double dz = 0.0;
                // A partnered point contributes dx, dy and dz in addition to its distance error.
                if (_controlPtList[i].CalculateErrorValues(_parameters, out diff, out dx, out dy, out dz))
                {
                    stat.AddValue(dx);
                    stat.AddValue(dy);
                    stat.AddValue(dz);
                }
                stat.AddValue(diff);
            }

            return stat.RMS;
        }

        public List<CalibrationRelativeMCMControlPt> ControlPtList
        {
            get
            {
                return _controlPtList;
            }
        }

        /// <summary>
        /// Computes the residual vector for the trial vector x.
        /// </summary>
        public override AsiVectorN FillFunc(AsiVectorN x)
        {
            AsiVectorN nd = new AsiVectorN(NumberOfEquations);
            // The trial vector must reach the shared parameters before any residual is computed,
            // because every control point reads them.
            _parameters.SetDeltas(x);

            int n = 0;
            for (int i = 0; i < _controlPtList.Count; i++)
            {
                double diff = 0.0;
                double dx = 0.0;
                double dy = 0.0;
                double dz = 0.0;
                if (_controlPtList[i].CalculateErrorValues(_parameters, out diff, out dx, out dy, out dz))
                {
                    nd[n] = dx;
                    n++;
                    nd[n] = dy;
                    n++;
                    nd[n] = dz;
                    n++;
                }
                // Residuals go in control-point order: dx, dy, dz (only with a partner), then
                // distError. n ends at four per partnered point plus one per other point.
                nd[n] = diff;
                n++;
            }

            return nd;
        }
    }
}
