/*
 * Selects pairs or triples of target measurements and derives calibration model values and a
 * six-parameter transform from them. The evaluation methods first copy the input measurements.
 * When an AsiABGTransformationMatrix is given, they re-project each nominal point through it. They
 * then scan every index pair for the one that meets azimuth, distance or elevation criteria, and
 * write the chosen indices and model values into a CompOut. SelectPair_d2cm stores the d2 pair
 * that EvaluateExtraOutside and EvaluateInside read. TB_Transform fits rotation and origin from
 * every weighted triple through BasisMatrix and RMS_Transform, then refines the best one with
 * TB_UpdateTransform.
 */
using System;
using Ralronix.CLR.MathLibCS;
using Ralronix.CLR.Core;

namespace Ralronix.CLR.Core
{
    public partial class CalCalc
    {
        /// <summary>
        /// Метод 'Outside'.
        /// Измерения с двух сторон от каждой из призм NEST.
        /// В результате, два набора со значениями. 
        /// Для каждого набора, процедура "выискивания" пары значений "выбросов",
        /// с максимальным расстоянием между ними и соответствовавших порогу (DANOUTH).
        /// </summary>
        /// <param name="pVecNom">входной массив с эталонами</param>
        /// <param name="pParms">матрица преобразования по умолчанию</param>
        /// <param name="pCompOut">выходные результаты</param>
        /// <param name="nFlagEFC_FFC">задаёт направление выброса при первом проходе: 1 - вниз, 0 - вверх</param>
        /// <returns>код ошибки, 
        /// 0 - найдена пара точек, удовлетворяющая порогу (DANOUTH),
        /// 1 - найдена пара точек, но порог (DANOUTH) не достигнут,
        /// 202 - подходящие пары точек не найдены</returns>
        public static int EvaluateExtraOutside(
                    CalDriveFileMeasurement[] pVecNom,
                    AsiABGTransformationMatrix pParms,
                    CompOut pCompOut,
                    int nFlagEFC_FFC // 1-"нижний" outside, 0-"верхний" outside
            )
        {
            // nCount is the length of the input array and bounds every loop below; with an empty
            // array the vecnom index used for dAzm throws IndexOutOfRangeException.
            int nCount = pVecNom.Length;
            int i, j;
            // 202 survives only when no pair passes the azimuth and distance filter; the first
            // accepted candidate changes it to 1.
            int nRetValue = 202;
            double dMax;
            // dDist starts at 10000 as a value above any realistic dEvalue, so the first accepted
            // pair always replaces it; afterwards it holds the smallest dEvalue seen.
            double dDist = 10000.0;
            double dAzm, dAzc, dAzp, dEvalue;
            //======
            CalDriveFileMeasurement[] vecnom = new CalDriveFileMeasurement[nCount];

            // Each entry is a new CalDriveFileMeasurement built from the input, so the Point and
            // AER assignments below change vecnom objects and not the pVecNom elements.
            for (i = 0; i < nCount; i++)
            {
                vecnom[i] = new CalDriveFileMeasurement(pVecNom[i]);

                if (pParms != null)
                {
                    // With a matrix, Point is recomputed from PointNom and AER from that Point, so
                    // the Az and El read later describe the transformed coordinates; with null,
                    // the values carried over by the copy are used.
                    vecnom[i].Point = pParms.Multiply(pVecNom[i].PointNom);
                    vecnom[i].AER = AzElRange.FromPoint(vecnom[i].Point);
                }
            }

            // Reference azimuth is the plain mean of the two d2 points, e.g. Az 1.0 and 1.2 give
            // dAzm 1.1; m_n1_d2 and m_n2_d2 must be valid indices into pVecNom.
            dAzm = 0.5 * (vecnom[pCompOut.m_n1_d2].Az +
                          vecnom[pCompOut.m_n2_d2].Az);

            // Upper-triangle scan: each unordered pair is visited once, with i always less than j.
            for (i = 0; i < nCount; i++)
            {
                for (j = i + 1; j < nCount; j++)
                {
                    // A pair is skipped when either target is TGT_TRIHEDRAL_110, when i equals
                    // m_n1_d2, or when j equals m_n2_d2; only i is compared with the first index
                    // and only j with the second.
                    if ((vecnom[i].TargetType != TargetType.TGT_TRIHEDRAL_110) &&
                        (vecnom[j].TargetType != TargetType.TGT_TRIHEDRAL_110) &&
                        (i != pCompOut.m_n1_d2) && (j != pCompOut.m_n2_d2))
                    {
                        //======
                        dAzc = Math.Abs(vecnom[i].Az - dAzm);

                        // Both azimuths must lie within 0.17455 of dAzm, and the transformed
                        // points must be more than 3.0 apart in Point.Distance units.
                        dAzp = Math.Abs(vecnom[j].Az - dAzm);

                        dMax = vecnom[i].Point.Distance(vecnom[j].Point);

                        if (dAzc < 0.17455 &&
                            dAzp < 0.17455 &&
                            dMax > 3.0)
                        {
                            // The factor (1 - 2 * nFlagEFC_FFC) is +1 for flag 0 and -1 for flag
                            // 1, so flag 0 yields the mean elevation and flag 1 half the elevation
                            // difference; e.g. El 0.3 and 0.1 give 0.2 for flag 0 and 0.1 for flag
                            // 1.
                            dEvalue = 0.5 * (vecnom[i].El +
                                   (1 - 2 * nFlagEFC_FFC) * vecnom[j].El);

                            // With flag 1 a positive half-difference is negated, so dEvalue is
                            // never positive; e.g. the 0.1 from above becomes -0.1. The minimum
                            // search below then favours the largest spread whichever point is
                            // higher.
                            if ((nFlagEFC_FFC == 1) && (dEvalue > 0.0))
                                dEvalue = (-1.0) * dEvalue;

                            // Strict less-than keeps the earliest pair on ties; any accepted pair
                            // sets the code to 1, meaning a candidate exists, before the threshold
                            // test at the end.
                            if (dEvalue < dDist)
                            {
                                nRetValue = 1;
                                dDist = dEvalue;
                                // The winning indices overwrite m_n1_cm and m_n2_cm every time a
                                // smaller dEvalue appears, so after the scan they hold the overall
                                // minimum pair.
                                pCompOut.m_n1_cm = i;
                                pCompOut.m_n2_cm = j;
                            }
                        }
                    }
                }
            }

            // Code 0 requires the minimum to be more negative than -DANOUTH; if no pair was
            // accepted, dDist is still 10000 and the 202 set at the start is returned.
            if (dDist < (-1.0) * DANOUTH)
            {
                nRetValue = 0;
            }
 
            return nRetValue;
        }
        /// <summary>
        /// Метод "Outside". Часть, выполняемая для измерений проведённых перед задиром;и после возврата.
        /// Для каждого набора, процедура "выискивания" пары значений "выбросов", с максимальным расстоянием между ними.
        /// </summary>
        /// <param name="pVecOut">исходный массив измеренных точек</param>
        /// <param name="pVecIn">обработанный массив измеренных точек</param>
        /// <param name="pCompOut">выходные результаты</param>
        /// <returns>Количество найденных пар, подходящих под заданнные условия, минус один (0 - найдена единственная пара)</returns> 
        public int SelectPair_d2cm(
                        CalDriveFileMeasurement[] pVecOut,
                        CalDriveFileMeasurement[] pVecIn,
                        CompOut pCompOut,
                        bool bExtra)
        {
            // Distances are taken between consecutive pairs (0,1), (2,3) and so on of pVecOut, so
            // the array is read two at a time; an odd length makes the last i + 1 index past the
            // end and throws.
            AsiStat pStatOutside = new AsiStat();
            int i;

            for (i = 0; i < pVecOut.Length; i += 2)
            {
                pStatOutside.AddValue(pVecOut[i].Point.Distance(pVecOut[i + 1].Point));
            }

            // The mean of these pair distances is the reference length that a pVecIn pair must
            // match within DDISTTOL below.
            double dMeanOutside = pStatOutside.Mean;

            // bExtra picks which CompOut standard-deviation field is written, and the same flag
            // later picks whether the d2 or the cm index pair is filled.
            if (!bExtra)
                pCompOut.m_dStdOutside = pStatOutside.StandardDeviation;
            else
                pCompOut.m_dStdExtraOutside = pStatOutside.StandardDeviation;

            /// <summary>
            /// максимальное угловое расстояние между точками 210 С
            /// </summary>
            double DANGLEMAX = 3.6651914291880923;

            /// <summary>
            /// минимальное угловое расстояние между точками 150 D
            /// </summary>
            double DANGLEMIN = 2.6179938779914944;

            // Distance tolerance in the same units as Point.Distance; e.g. with a mean of 1.500, a
            // pair at 1.503 passes and one at 1.505 fails.
            double DDISTTOL = 0.004;
            int jj1max = 0;
            int jj2max = 0;
            // jj counts every qualifying pair, while jj1max and jj2max keep only the last
            // qualifying pair found.
            int jj = 0;
            int n1, n2;
            double dDist;
            double dAz;
 
            // n1 and n2 run from 1 to Length / 2 inclusive, with n1 < n2; e.g. for 8 entries only
            // indices 1 to 4 are compared, and index 0 is never used.
            for (n1 = 1; n1 < pVecIn.Length / 2 + 1; n1++)
            {
                for (n2 = n1 + 1; n2 < pVecIn.Length / 2 + 1; n2++)
                {
                    //======
                    dDist = pVecIn[n1].Point.Distance(pVecIn[n2].Point);

                    // The absolute azimuth difference must lie strictly between DANGLEMIN and
                    // DANGLEMAX, and the distance must be within DDISTTOL of the outside mean.
                    dAz = Math.Abs(pVecIn[n1].Az - pVecIn[n2].Az);

                    if ((Math.Abs(dDist - dMeanOutside) < DDISTTOL) &&
                       (dAz < DANGLEMAX) &&
                       (dAz > DANGLEMIN))
                    {
                        // Each qualifying pair overwrites the stored indices, but they are copied
                        // to CompOut only when exactly one pair qualified.
                        jj1max = n1;
                        jj2max = n2;
                        jj++;
                    }
                }
            }

            // Result is the pair count minus one: -1 when nothing matched, 0 for a unique match,
            // and a positive value when the match is ambiguous; CompOut indices change only in the
            // 0 case.
            int nRetValue = jj - 1;

            if (nRetValue == 0)
            {
                // With bExtra false the pair goes to m_n1_d2 and m_n2_d2, which EvaluateInside and
                // EvaluateExtraOutside read; with bExtra true it goes to m_n1_cm and m_n2_cm.
                if (!bExtra)
                {
                    pCompOut.m_n1_d2 = jj1max;
                    pCompOut.m_n2_d2 = jj2max;
                }
                else
                {
                    pCompOut.m_n1_cm = jj1max;
                    pCompOut.m_n2_cm = jj2max;
                }
            }

            return nRetValue;
        }
        /// <summary>
        /// Метод Outside  (1)
        /// Метод определяет реальное значение расстояния между точками с рекомендованной длиной.
        /// Алгоритм формируется следующим образом. В обоих случаях берутся два вектора V1 и V2 с концами в призмах Nest,
        /// каждый из которых составляет одинаковый угол с направлением Outside. В первом случае начала обеих векторов лежат,
        /// в середине пути и если момента был, задира, то начина векторов максимально разнесены по 
        /// времени (один в начале траектории до задира,другой в конце траектории после задира). 
        /// Здесь мы предполагаем что идёт "встречный" осмотр и до и после задира(по траектории) 
        /// </summary>
        /// <param name="pVecNom">входной массив с эталонами</param>
        /// <param name="pParms">матрица преобразования по умолчанию</param>
        /// <param name="pCompOut">выходные результаты</param>
        /// <returns>код ошибки, 
        /// 5 - "указанное расстояние между точками Nest не соответствует рекомендованному"</returns>
        private int EvaluateInside(
                            CalDriveFileMeasurement[] pVecNom,
                            AsiABGTransformationMatrix pParms,
                            CompOut pCompOut)
        {
            int i;
            // Stays 0 unless the computed model value exceeds DRTH, in which case 5 is returned.
            int nRetValue = 0;
            //======
            double[] dAx = new double[2];
            double[] dAy = new double[2];
            double[] dAz = new double[2];
            double sinb2, cosb2, sinele, sinaz, cosaz;
            //======
            CalDriveFileMeasurement[] vecnom = new CalDriveFileMeasurement[2];

            // Only the two measurements at the stored d2 indices are used, so those indices must
            // be valid for pVecNom.
            vecnom[0] = new CalDriveFileMeasurement(pVecNom[pCompOut.m_n1_d2]);
            vecnom[1] = new CalDriveFileMeasurement(pVecNom[pCompOut.m_n2_d2]);

            if (pParms != null)
            {
                // Re-projects both nominal points through pParms, the same way the other
                // evaluation methods prepare their copies.
                vecnom[0].Point = pParms.Multiply(pVecNom[pCompOut.m_n1_d2].PointNom);
                vecnom[0].AER = AzElRange.FromPoint(vecnom[0].Point);

                vecnom[1].Point = pParms.Multiply(pVecNom[pCompOut.m_n2_d2].PointNom);
                vecnom[1].AER = AzElRange.FromPoint(vecnom[1].Point);
            }

            // For each point, builds a vector (dAx, dAy, dAz) from Az and from the half-angle PIo4
            // - El / 2; its x and z parts scale with -sin Az and cos Az, and its y part depends
            // only on elevation.
            for (i = 0; i < 2; i++)
            {
                sinb2 = Math.Sin(PIo4 - 0.5 * vecnom[i].El);
                cosb2 = Math.Cos(PIo4 - 0.5 * vecnom[i].El);
                sinele = Math.Sin(vecnom[i].El);
                sinaz = Math.Sin(vecnom[i].Az);
                cosaz = Math.Cos(vecnom[i].Az);
                //======
                dAx[i] = -2.0 * cosb2 * (1.0 - sinb2) * sinaz;
                dAy[i] = -sinele - 2.0 * sinb2;
                dAz[i] = 2.0 * cosb2 * (1.0 - sinb2) * cosaz;
            }

            // Twice the inner product of the point difference P0 - P1 with the difference of the
            // two per-point vectors; it is the divisor of the model value below.
            double dot_product =
                  2.0 * (vecnom[0].X - vecnom[1].X) * (dAx[0] - dAx[1]) +
                  2.0 * (vecnom[0].Y - vecnom[1].Y) * (dAy[0] - dAy[1]) +
                  2.0 * (vecnom[0].Z - vecnom[1].Z) * (dAz[0] - dAz[1]);

            // dDist is the straight-line distance between the two re-projected points.
            double dDist = vecnom[0].Point.Distance(vecnom[1].Point);

            // Model value = |dDist * DRTH / dot_product|. A zero dot_product with non-zero dDist
            // gives infinity in double arithmetic, which exceeds DRTH and yields code 5.
            pCompOut.m_dDd2_model = Math.Abs(dDist * DRTH / dot_product);

            // The model value is written to CompOut before this check, so callers see it even when
            // code 5 is returned.
            if (pCompOut.m_dDd2_model > DRTH)
            {
                nRetValue = 5;
            }

            return nRetValue;
        }
        /// <summary>
        /// метод "Centre (3)
        /// Метод выполняет центрирование прибора, для дальнейщего определения параметров 
        /// его физической оси.
        /// Процедура основана на минимизации суммы квадратов расстояний между векторами 
        /// 
        ///  r1(az1, el1) и [r2(az2, el2)  - (x0*i +  y0*j)] для двух точек осмотра траектории, 
        /// где векторы r1,r2 - направления на призму Nest, расположенную на платформе,
        /// x0 и y0 - координаты точки пересечния линии направления вектора r1 и линии проходящей через r2
        ///  и перпендикулярной платформе, i и j - единичные вектира осей платформы X и Y.
        /// Измерениия должны выполняться на двух  точках проложенной траектории.
        /// Точки для обработки выбираются следующим образом: 
        /// вначале выбираются три точки с максимальным межуглвым расстоянием, 
        /// затем, из них выбирается такая пара, у которой разность противоположных углов (высоты) - максимальна.  
        /// </summary>
        /// <param name="pVecNom">входной массив с эталонами</param>
        /// <param name="nCount">количестве точек во входном массивы</param>
        /// <param name="pParms">матрица преобразования по умолчанию</param>
        /// <param name="pCompOut">выходные результаты</param>
        /// <returns>код ошибки, 
        /// 6 - "недостаточно точек для выполнения Центровки"
        /// 7 - "точки недопустимо расположены для выполнения Центровки"</returns>
        public int Evaluate_x0y0(
                            CalDriveFileMeasurement[] pVecNom,
                            int nCount,
                            AsiABGTransformationMatrix pParms,
                            CompOut pCompOut
            )
        {
            int i, j;
            // 6 remains when no pair passes the azimuth filter, 7 marks that a pair was chosen but
            // its model value is not yet accepted, and 0 means the model value is below DRTH.
            int nRetValue = 6;
            double eldif;			    //разность углов
            // Starts at -100 so that the first eligible pair always beats it, because eldif is an
            // absolute value and never negative.
            double eldifmax = -100;     //максимальная разность углов
            //======
            double[] dAx = new double[2];
            double[] dAy = new double[2];
            double[] dAz = new double[2];
            double[] dBx = new double[2];
            double[] dBy = new double[2];
            double[] dBz = new double[2];
            double cosel, sinele, sinaz, cosaz, azdif;
            //======
            CalDriveFileMeasurement[] vecnom = new CalDriveFileMeasurement[nCount];
            CalDriveFileMeasurement[] vecr = new CalDriveFileMeasurement[2];


            for (i = 0; i < nCount; i++)
            {
                vecnom[i] = new CalDriveFileMeasurement(pVecNom[i]);

                if (pParms != null)
                {
                    vecnom[i].Point = pParms.Multiply(pVecNom[i].PointNom);
                    vecnom[i].AER = AzElRange.FromPoint(vecnom[i].Point);
                }
            }

            // Scans every pair i < j that does not involve a TGT_TRIHEDRAL_110 target.
            for (i = 0; i < nCount; i++)
            {
                for (j = i + 1; j < nCount; j++)
                {
                    if ((vecnom[i].TargetType != TargetType.TGT_TRIHEDRAL_110) &&
                        (vecnom[j].TargetType != TargetType.TGT_TRIHEDRAL_110))
                    {
                        /// <summary>
                        /// Вычисление разности углов
                        /// </summary>
                        eldif = Math.Abs((vecnom[i].Range - vecnom[j].Range) * Math.Sin(vecnom[i].El - vecnom[j].El));

                        /// <summary>
                        /// Вычисление разности напрвлений 
                        /// </summary>
                        azdif = Math.Abs(vecnom[i].Az - vecnom[j].Az);


                        // eldif is |(Range_i - Range_j) * sin(El_i - El_j)|; e.g. ranges 10 and 4
                        // with El 0.5 and 0.0 give 6 * sin 0.5 ≈ 2.877. The pair with the largest
                        // eldif and an azimuth difference below DANOUTH wins, and strict
                        // greater-than keeps the earliest pair on ties.
                        if ((azdif < DANOUTH) && (eldif > eldifmax))
                        {
                            nRetValue = 7;
                            eldifmax = eldif;
                            pCompOut.m_n1_x0y0 = i;
                            pCompOut.m_n2_x0y0 = j;
                        }
                    }
                }
            }

            if (nRetValue == 7)
            {
                // The chosen pair is rebuilt from pVecNom by the stored indices and re-projected
                // the same way as the vecnom copies.
                vecr[0] = new CalDriveFileMeasurement(pVecNom[pCompOut.m_n1_x0y0]);
                vecr[1] = new CalDriveFileMeasurement(pVecNom[pCompOut.m_n2_x0y0]);

                if (pParms != null)
                {
                    vecr[0].Point = pParms.Multiply(pVecNom[pCompOut.m_n1_x0y0].PointNom);
                    vecr[0].AER = AzElRange.FromPoint(vecr[0].Point);
                    vecr[1].Point = pParms.Multiply(pVecNom[pCompOut.m_n2_x0y0].PointNom);
                    vecr[1].AER = AzElRange.FromPoint(vecr[1].Point);
                }

                // For each point, two vectors A and B are built from Az and El; e.g. Az 0 and El 0
                // give A = (0, 1, 0) and B = (1, 0, 0).
                for (i = 0; i < 2; i++)
                {
                    /// <summary>
                    /// Вычисление необходимых проводных для расчета номинала
                    /// </summary>
                    cosel = Math.Cos(vecr[i].El);
                    sinele = Math.Sin(vecr[i].El);
                    sinaz = Math.Sin(vecr[i].Az);
                    cosaz = Math.Cos(vecr[i].Az);
                    //======
                    dAx[i] = (sinele + 1.0) * sinaz * cosaz;
                    dAy[i] = cosel * cosaz;
                    dAz[i] = -sinele * cosaz * cosaz + sinaz * sinaz;
                    dBx[i] = -sinele * sinaz * sinaz + cosaz * cosaz;
                    dBy[i] = -cosel * sinaz;
                    dBz[i] = (sinele + 1.0) * sinaz * cosaz;
                }

                // Each product is twice the inner product of the point difference with the
                // difference of the A vectors or of the B vectors; they form the two components
                // combined in the model denominator.
                double dot_product1 =
                      2.0 * (vecr[0].X - vecr[1].X) * (dAx[0] - dAx[1]) +
                      2.0 * (vecr[0].Y - vecr[1].Y) * (dAy[0] - dAy[1]) +
                      2.0 * (vecr[0].Z - vecr[1].Z) * (dAz[0] - dAz[1]);

                double dot_product2 =
                      2.0 * (vecr[0].X - vecr[1].X) * (dBx[0] - dBx[1]) +
                      2.0 * (vecr[0].Y - vecr[1].Y) * (dBy[0] - dBy[1]) +
                      2.0 * (vecr[0].Z - vecr[1].Z) * (dBz[0] - dBz[1]);

                double dDist = vecr[0].Point.Distance(vecr[1].Point);

                // Model = 0.25 * dDist * DRTH / sqrt(dp1² + dp2²); e.g. dDist 2, dp1 3 and dp2 4
                // give 0.1 * DRTH, which passes the check below when DRTH is positive.
                pCompOut.m_dDx0y0_model = 0.25 * dDist * DRTH / (Math.Sqrt(dot_product1 * dot_product1 + dot_product2 * dot_product2));

                // Only a model value strictly below DRTH turns the code into 0; otherwise 7 is
                // returned together with the stored model value.
                if (pCompOut.m_dDx0y0_model < DRTH)
                {
                    nRetValue = 0;
                }
            }

            return nRetValue;
        }
        /// <summary>
        /// Метод "Наилучшее согласие"
        /// Значения углов, полученные после завершения итераций не сохраняются в файле CompOut.xml, так как их совпадение с 
        /// полученными в последнем выполненном измерении обеспечруется конструктивно в ходе выполнении итераций
        /// </summary>
        /// <param name="pVecs">входной массив измерений</param>
        /// <param name="pdWeight">входной массив весовых коэффициентов для каждого измерения</param>
        /// <param name="nCountMeas">количестве точек во входном массивы</param>
        /// <param name="pParms">матрица преобразования по умолчанию</param>
        /// <param name="pMap">Поправочное отображение индикаторов-указателей на свои номинальное значения(в значениях 64-битных углов)</param>
        /// <returns>Код метода
        /// 1, 2 - коды уточнения преобразования (TB_UpdateTransform)
        /// 4 - "Во всём массыве присутствует менее 3 измерений c ненулевыми весовыми значениями"
        /// 5 - "Не выполнено попарное соответствие точек"
        /// </returns>
        public static int TB_Transform(
                            CalDriveFileMeasurement[] pVecs,
                            double[] pdWeight,
                            int nCountMeas,
                            AsiABGTransformationMatrix pParms,
                            TMapper pMap)
        {
            int i, j, k, l, m, n, p;
            int nValued = 0;
            // 5 is kept unless some triple sets a new RMS minimum while both of its basis matrices
            // report code 0.
            int nRetValue = 5;
            // Three points are the fewest that define the two orthonormal bases whose relation
            // gives the rotation.
            int NVALUEDMIN = 3; // Минимально возможное количество точек меняющих характер входного массива
            int IERRFrom, IERRTo;
            double[,] dBasisFrom = new double[3, 3];
            double[,] dBasisTo = new double[3, 3];
            double[,] dBasisInv = new double[3, 3];
            double rms;
            // rmsmin starts at 1000, so only triples with a weighted RMS below that are recorded
            // as best.
            double rmsmin = 1000.0;
            //======
            AsiABGTransformationMatrix pParmsmin = new AsiABGTransformationMatrix();
            //======
            CalDriveFileMeasurement[] vec = new CalDriveFileMeasurement[NVALUEDMIN];
            CalDriveFileMeasurement[] vec0 = new CalDriveFileMeasurement[NVALUEDMIN];
            CalDriveFileMeasurement[] vec2 = new CalDriveFileMeasurement[nCountMeas];
            CalDriveFileMeasurement[] veco = new CalDriveFileMeasurement[nCountMeas];
            CalDriveFileMeasurement[] vecn = new CalDriveFileMeasurement[nCountMeas];

            //======
            //проверка элементов входного массива на пригодность проведения вычислений
            for (i = 0; i < nCountMeas; i++)
            {
                // veco keeps each measurement with Point reset from PointNom (nominal
                // coordinates), while vecn holds the measurement after Calibrate(pMap); the fit
                // maps veco onto vecn.
                veco[i] = new CalDriveFileMeasurement(pVecs[i]);
                //======
                veco[i].Point = new AsiPoint3D(veco[i].PointNom);
                veco[i].AER = AzElRange.FromPoint(veco[i].Point);
                //======
                vecn[i] = new CalDriveFileMeasurement(pVecs[i]);

                vecn[i].Calibrate(pMap);

                // Only strictly positive weights count toward the minimum and qualify a point for
                // triples.
                if (pdWeight[i] > 0.0)
                {
                    nValued++;
                }
            }

            // Fewer than three positively weighted points return 4 before pParms is modified.
            if (nValued < NVALUEDMIN)
            {
                nRetValue = 4;				//Менее трёх измерений с ненулевым весом
                return nRetValue;
            }
            //===========================================================
            //Основной цикл
            //===========================================================
            for (i = 0; i < nCountMeas; i++)
            {
                if (pdWeight[i] > 0)
                {
                    // vec[0] and vec0[0] are set when i is chosen and stay in place while j and k
                    // vary; the inner loops overwrite only slots 1 and 2.
                    vec[0] = new CalDriveFileMeasurement(veco[i]);
                    vec0[0] = new CalDriveFileMeasurement(vecn[i]);

                    //======
                    for (j = i + 1; j < nCountMeas; j++)
                    {
                        if (pdWeight[j] > 0)
                        {
                            vec[1] = new CalDriveFileMeasurement(veco[j]);
                            vec0[1] = new CalDriveFileMeasurement(vecn[j]);

                            //======
                            for (k = j + 1; k < nCountMeas; k++)
                            {
                                if (pdWeight[k] > 0)
                                {
                                    vec[2] = new CalDriveFileMeasurement(veco[k]);
                                    vec0[2] = new CalDriveFileMeasurement(vecn[k]);

                                    /// <summary>
                                    /// Вычисление базисной матрицы на основе трех точек
                                    /// </summary>
                                    IERRFrom = BasisMatrix(vec, dBasisFrom);

                                    // Both bases use the same point order, so corresponding rows
                                    // describe matching directions; each call returns 1 when its
                                    // points are nearly collinear.
                                    IERRTo = BasisMatrix(vec0, dBasisTo);

                                    // dBasisInv = transpose(BasisTo) * BasisFrom. Because both
                                    // bases have orthonormal rows, this rotation takes the nominal
                                    // triple's frame onto the calibrated triple's frame.
                                    for (l = 0; l < 3; l++)
                                    {
                                        for (m = 0; m < 3; m++)
                                        {
                                            dBasisInv[l, m] = 0.0;
                                            //======
                                            for (n = 0; n < 3; n++)
                                            {
                                                dBasisInv[l, m] += dBasisTo[n, l] * dBasisFrom[n, m];
                                            }
                                        }
                                    }

                                    // The three angles are extracted from the rotation: coss =
                                    // sqrt(R00² + R01²) ≥ 0 keeps the middle angle within [-π/2,
                                    // π/2]. An identity matrix gives all three angles 0.
                                    double coss = Math.Sqrt(Math.Abs(dBasisInv[0, 0] * dBasisInv[0, 0] +
                                                                     dBasisInv[0, 1] * dBasisInv[0, 1]));

                                    double sinss = -1.0 * dBasisInv[0, 2];

                                    // The origin is set to zero first, so the next pass applies
                                    // the rotation alone; the translation is then derived from
                                    // those rotated points.
                                    pParms.SetTransform(
                                        0.0, 0.0, 0.0,
                                        Math.Atan2(dBasisInv[1, 2], dBasisInv[2, 2]),
                                        Math.Atan2(sinss, coss),
                                        Math.Atan2(dBasisInv[0, 1], dBasisInv[0, 0]));

                                    // Rotates all nominal points, although only entries i, j and k
                                    // are needed for the origin below.
                                    for (p = 0; p < nCountMeas; p++)
                                    {
                                        vec2[p] = new CalDriveFileMeasurement(veco[p]);

                                        vec2[p].Point = pParms.Multiply(veco[p].Point);
                                        vec2[p].AER = AzElRange.FromPoint(vec2[p].Point);
                                    }

                                    // Each origin component is the mean over the triple of
                                    // calibrated minus rotated coordinates; e.g. x differences of
                                    // 1.0, 1.2 and 1.1 give Origin.X 1.1, which makes the two
                                    // triple centroids coincide.
                                    pParms.Origin.X = (vecn[i].X + vecn[j].X + vecn[k].X -
                                                       vec2[i].X - vec2[j].X - vec2[k].X) / 3.0;

                                    pParms.Origin.Y = (vecn[i].Y + vecn[j].Y + vecn[k].Y -
                                                       vec2[i].Y - vec2[j].Y - vec2[k].Y) / 3.0;

                                    pParms.Origin.Z = (vecn[i].Z + vecn[j].Z + vecn[k].Z -
                                                       vec2[i].Z - vec2[j].Z - vec2[k].Z) / 3.0;

                                    // Re-projects every point with the full transform, so the RMS
                                    // scores the triple's fit against all weighted points, not
                                    // just the three used to build it.
                                    for (p = 0; p < nCountMeas; p++)
                                    {
                                        vec2[p] = new CalDriveFileMeasurement(veco[p]);

                                        vec2[p].Point = pParms.Multiply(veco[p].Point);
                                        vec2[p].AER = AzElRange.FromPoint(vec2[p].Point);
                                    }
                                    //======
                                    rms = RMS_Transform(vecn, vec2, pdWeight, nCountMeas);

                                    // Strict less-than keeps the earliest triple on equal RMS.
                                    if (rms < rmsmin)
                                    {
                                        rmsmin = rms;
                                        pParmsmin.SetTransform(pParms);

                                        // nRetValue becomes 0 only when a new best comes from a
                                        // triple whose two bases both returned 0; a later, better
                                        // triple with a basis flag still replaces pParmsmin but
                                        // leaves nRetValue unchanged.
                                        if (IERRFrom + IERRTo == 0)
                                        {
                                            nRetValue = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The best transform is copied back into pParms only when nRetValue is 0.
            if (nRetValue == 0)
            {
                pParms.SetTransform(pParmsmin);
            }
            //======
            int IERR1 = 0;		//код возврата

            // Refinement runs only with more than three measurements; TB_UpdateTransform itself
            // also needs at least four positive weights and returns 3 otherwise.
            if (nCountMeas > 3)
            {
                IERR1 = TB_UpdateTransform(veco, vecn, pdWeight, nCountMeas, pParms);

                for (p = 0; p < nCountMeas; p++)
                {
                    vec2[p] = new CalDriveFileMeasurement(veco[p]);

                    vec2[p].Point = pParms.Multiply(veco[p].Point);
                    vec2[p].AER = AzElRange.FromPoint(vec2[p].Point);
                }
                rmsmin = RMS_Transform(vecn, vec2, pdWeight, nCountMeas);
            }

            // Code 5 from the triple search wins; with nRetValue 0, a refinement result of 3 still
            // gives 0, and otherwise the refinement code (0, 1 or 2) is returned. E.g. nRetValue 0
            // with IERR1 2 returns 2.
            if ((nRetValue > 0) || (IERR1 == 3))
            {
                return nRetValue;
            }
            else
            {
                return IERR1;
            }
        }
        /// <summary>
        /// Метод "Наилучшее согласие 2"
        /// Вычисляет базисную матрицу, состоящую из длин направляющих, базисной матрицы и ортонормального вектора.
        /// </summary>
        /// <param name="Vec">Входной массив показаний инструмента из трех компонентов: длины направляющих, 
        /// угла горизонтального, угла вертикального</param>
        /// <param name="dBasisMatrix">Выходная базисная матрица(3*3)</param>
        /// <returns>Код метода.
        /// 1 - "Найден слишком малый угол между линиями проходящими через пару пар точек - матрица определена с ошибками"</returns>
        private static int BasisMatrix(CalDriveFileMeasurement[] Vec, double[,] dBasisMatrix)
        {
            int i;
            int nRetValue = 0;
            double dCmX, dCmY, dCmZ;
            double[] Mod = new double[3];
            // Works on new CalDriveFileMeasurement objects, so the centroid subtraction below
            // changes the local copies and not the caller's array entries.
            CalDriveFileMeasurement[] vec = new CalDriveFileMeasurement[3];
            for (i = 0; i < 3; i++)
            {
                vec[i] = new CalDriveFileMeasurement(Vec[i]);
            }
            /// <summary>
            ///  Вычисление центра тяжести для трех векторов
            /// </summary>
            dCmX = (vec[0].X + vec[1].X + vec[2].X) / 3.0;
            dCmY = (vec[0].Y + vec[1].Y + vec[2].Y) / 3.0;
            dCmZ = (vec[0].Z + vec[1].Z + vec[2].Z) / 3.0;

            // Centres the three points on their centroid and stores each centred length in Mod; a
            // point lying on the centroid gives Mod 0 and non-finite matrix entries below.
            for (i = 0; i < 3; i++)
            {
                //======
                vec[i].X -= dCmX;
                vec[i].Y -= dCmY;
                vec[i].Z -= dCmZ;
                //======
                Mod[i] = Math.Sqrt(Math.Abs(
                    vec[i].X * vec[i].X + vec[i].Y * vec[i].Y + vec[i].Z * vec[i].Z));
            }
            /// <summary>
            /// Вычисление базисной матрицы
            /// </summary>
            dBasisMatrix[0, 0] = vec[0].X / Mod[0];
            dBasisMatrix[0, 1] = vec[0].Y / Mod[0];
            dBasisMatrix[0, 2] = vec[0].Z / Mod[0];

            // Row 2 is the cross product of the first two centred points divided by both lengths,
            // so its magnitude is the sine of the angle between them; e.g. perpendicular vectors
            // give abs 1.
            dBasisMatrix[2, 0] = (vec[0].Y * vec[1].Z - vec[0].Z * vec[1].Y) / (Mod[0] * Mod[1]);
            dBasisMatrix[2, 1] = (vec[0].Z * vec[1].X - vec[0].X * vec[1].Z) / (Mod[0] * Mod[1]);
            dBasisMatrix[2, 2] = (vec[0].X * vec[1].Y - vec[0].Y * vec[1].X) / (Mod[0] * Mod[1]);
            double abs = Math.Sqrt(Math.Abs(dBasisMatrix[2, 0] * dBasisMatrix[2, 0] +
                                            dBasisMatrix[2, 1] * dBasisMatrix[2, 1] +
                                            dBasisMatrix[2, 2] * dBasisMatrix[2, 2]));

            // Asin of that magnitude gives an angle in [0, π/2]; nearly parallel or opposite
            // centred vectors fall under 2.0 * D2R and return 1, but the matrix is still
            // completed.
            double angle = Math.Abs(Math.Asin(abs));

            if (angle < (2.0 * D2R))
            {
                nRetValue = 1;
            }

            // Normalises row 2 to a unit normal of the plane of the three points.
            for (i = 0; i < 3; i++)
            {
                dBasisMatrix[2, i] /= abs;
            }

            // Row 1 = row 2 × row 0, which completes a right-handed orthonormal frame with row 0
            // along the first centred point.
            dBasisMatrix[1, 0] = dBasisMatrix[2, 1] * dBasisMatrix[0, 2] - dBasisMatrix[2, 2] * dBasisMatrix[0, 1];
            dBasisMatrix[1, 1] = dBasisMatrix[2, 2] * dBasisMatrix[0, 0] - dBasisMatrix[2, 0] * dBasisMatrix[0, 2];
            dBasisMatrix[1, 2] = dBasisMatrix[2, 0] * dBasisMatrix[0, 1] - dBasisMatrix[2, 1] * dBasisMatrix[0, 0];

            return nRetValue;
        }
        /// <summary>
        /// Метод "Наилучшее согласие"
        /// Итерационное уточнение преобразования методом наименьших квадратов.
        /// </summary>
        /// <param name="pVecNom">массив с эталонами</param>
        /// <param name="pVecMeas">массив измеренных точек</param>
        /// <param name="pdWeight">массив весовых значений</param>
        /// <param name="nCountMeas">количестве точек во входном массиве</param>
        /// <param name="pParms">уточняемая матрица преобразования</param>
        /// <returns>
        /// 1 - "Ошибка преобразования возросла на очередной итерации"
        /// 2 - "Достоверный набор вычисленных параммертов не достигнут"
        /// 3 - "Менее четырёх значимых измерений"
        /// </returns>
        static int TB_UpdateTransform(
                            CalDriveFileMeasurement[] pVecNom,
                            CalDriveFileMeasurement[] pVecMeas,
                            double[] pdWeight,
                            int nCountMeas,
                            AsiABGTransformationMatrix pParms)
        {
            int i, j;
            int IERR = 0;	        //код возврата
            // Caps the refinement at 30 accepted steps.
            int nCountsMax = 30;
            int nValued = 0;
            double[,] A = new double[6, 6];
            double[] C = new double[6];
            double[] D = new double[6];
            // Both step norms start at 10000, so the loop body runs at least once.
            double dDalphaOld = 10000.0;
            double dDbetaOld = 10000.0;
            // The loop stops when both the angle-step norm and the origin-step norm are no larger
            // than 1e-6.
            double dValueAlpha = 1.0E-6;
            double dValueBeta = 1.0E-6;
            double rmsold;
            double rms;
            //======
            int iCountI = 0;
            //======
            AsiABGTransformationMatrix pParmsNew = new AsiABGTransformationMatrix();
            //======

            for (i = 0; i < nCountMeas; i++)
            {
                if (pdWeight[i] > 0.0)
                {
                    nValued++;
                }
            }

            // Fewer than four positive weights return 3 before pParms is touched.
            if (nValued < 4)
            {
                IERR = 3;
                return IERR;
            }

            double[] b = new double[nCountMeas];
            double[] c = new double[nCountMeas];
            double[] d = new double[nCountMeas];

            //======
            double[] bAx = new double[nCountMeas];
            double[] bAy = new double[nCountMeas];
            double[] bAz = new double[nCountMeas];
            double[] bBx = new double[nCountMeas];
            double[] bBy = new double[nCountMeas];
            double[] bBz = new double[nCountMeas];
            double[] bCx = new double[nCountMeas];
            double[] bCy = new double[nCountMeas];
            double[] bCz = new double[nCountMeas];
            //======
            CalDriveFileMeasurement[] vec1 = new CalDriveFileMeasurement[nCountMeas];
            CalDriveFileMeasurement[] veci2 = new CalDriveFileMeasurement[nCountMeas];
            CalDriveFileMeasurement[] vec2 = new CalDriveFileMeasurement[nCountMeas];
            //======
            for (i = 0; i < nCountMeas; i++)
            {
                // veci2 holds the nominal points that are transformed on every pass, and vec2 the
                // fixed measured points they are compared against.
                veci2[i] = new CalDriveFileMeasurement(pVecNom[i]);
                vec2[i] = new CalDriveFileMeasurement(pVecMeas[i]);
            }
            //======				
            double dShodimost = 0.0;
            // The total weight normalises the normal equations; it includes non-positive weights
            // as well.
            for (i = 0; i < nCountMeas; i++)
            {
                dShodimost += pdWeight[i];
            }
            //======
            while ((dDalphaOld > dValueAlpha) || (dDbetaOld > dValueBeta))
            {
                iCountI++;
                //======
                for (i = 0; i < nCountMeas; i++)
                {
                    // Transforms the nominal points with the current pParms, so rmsold scores the
                    // transform before this step.
                    vec1[i] = new CalDriveFileMeasurement(veci2[i]);

                    vec1[i].Point = pParms.Multiply(veci2[i].Point);
                    vec1[i].AER = AzElRange.FromPoint(vec1[i].Point);
                }
                rmsold = RMS_Transform(vec2, vec1, pdWeight, nCountMeas);

                // The cosine and sine names map Gamma to An, Beta to Bt and Alpha to Al.
                double cosAn = Math.Cos(pParms.Matrix.Gamma);
                double sinAn = Math.Sin(pParms.Matrix.Gamma);
                double cosBt = Math.Cos(pParms.Matrix.Beta);
                double sinBt = Math.Sin(pParms.Matrix.Beta);
                double cosAl = Math.Cos(pParms.Matrix.Alpha);
                double sinAl = Math.Sin(pParms.Matrix.Alpha);
                //======
                for (i = 0; i < nCountMeas; i++)
                {
                    // Residuals are transformed nominal minus measured, per axis.
                    b[i] = vec1[i].X - vec2[i].X;
                    c[i] = vec1[i].Y - vec2[i].Y;
                    d[i] = vec1[i].Z - vec2[i].Z;
                    //======
                    bAx[i] = 0.0;
                    // Each coefficient array combines the nominal coordinates with the current
                    // angle sines and cosines. The letter A, B or C pairs it with residual b, c or
                    // d; the suffix x, y or z pairs it with correction D[0], D[1] or D[2] (alpha,
                    // beta, gamma). bAx is 0, so the x residual has no alpha term.
                    bAy[i] =
                       (-sinBt * cosAn * veci2[i].X -
                         sinBt * sinAn * veci2[i].Y -
                                 cosBt * veci2[i].Z);
                    bAz[i] =
                       (-cosBt * sinAn * veci2[i].X +
                                 cosBt * cosAn * veci2[i].Y);
                    //======
                    bBx[i] =
                       (sinAl * sinAn + cosAl * sinBt * cosAn) * veci2[i].X +
                       (-sinAl * cosAn + cosAl * sinBt * sinAn) * veci2[i].Y +
                       (cosAl * cosBt * veci2[i].Z);
                    bBy[i] =
                        (sinAl * cosBt * cosAn * veci2[i].X +
                         sinAl * cosBt * sinAn * veci2[i].Y -
                         sinAl * sinBt * veci2[i].Z);
                    bBz[i] =
                        (-cosAl * cosAn - sinAl * sinBt * sinAn) * veci2[i].X +
                        (-cosAl * sinAn + sinAl * sinBt * cosAn) * veci2[i].Y;
                    //======
                    bCx[i] =
                       (cosAl * sinAn - sinAl * sinBt * cosAn) * veci2[i].X +
                       (-cosAl * cosAn - sinAl * sinBt * sinAn) * veci2[i].Y -
                       (sinAl * cosBt * veci2[i].Z);
                    bCy[i] =
                        (cosAl * cosBt * cosAn * veci2[i].X +
                         cosAl * cosBt * sinAn * veci2[i].Y -
                         cosAl * sinBt * veci2[i].Z);
                    bCz[i] =
                       (sinAl * cosAn - cosAl * sinBt * sinAn) * veci2[i].X +
                       (sinAl * sinAn + cosAl * sinBt * cosAn) * veci2[i].Y;
                }
                //======
                for (i = 0; i < 6; i++)
                {
                    C[i] = 0.0;
                    for (j = 0; j < 6; j++)
                    {
                        A[i, j] = 0.0;
                    }
                }
                // Accumulates the weighted normal equations: C gets each residual projected on the
                // coefficients, and only the upper triangle of rows 0 to 2 of A is summed.
                for (i = 0; i < nCountMeas; i++)
                {
                    //======
                    C[0] += ((b[i] * bAx[i] + c[i] * bBx[i] + d[i] * bCx[i]) * pdWeight[i]);
                    C[1] += ((b[i] * bAy[i] + c[i] * bBy[i] + d[i] * bCy[i]) * pdWeight[i]);
                    C[2] += ((b[i] * bAz[i] + c[i] * bBz[i] + d[i] * bCz[i]) * pdWeight[i]);
                    //======
                    C[3] += (b[i] * pdWeight[i]);
                    C[4] += (c[i] * pdWeight[i]);
                    C[5] += (d[i] * pdWeight[i]);
                    //======
                    A[0, 0] += ((bAx[i] * bAx[i] + bBx[i] * bBx[i] + bCx[i] * bCx[i]) * pdWeight[i]);
                    A[0, 1] += ((bAx[i] * bAy[i] + bBx[i] * bBy[i] + bCx[i] * bCy[i]) * pdWeight[i]);
                    A[0, 2] += ((bAx[i] * bAz[i] + bBx[i] * bBz[i] + bCx[i] * bCz[i]) * pdWeight[i]);
                    A[0, 3] += (bAx[i] * pdWeight[i]);
                    A[0, 4] += (bBx[i] * pdWeight[i]);
                    A[0, 5] += (bCx[i] * pdWeight[i]);
                    //======
                    A[1, 1] += ((bAy[i] * bAy[i] + bBy[i] * bBy[i] + bCy[i] * bCy[i]) * pdWeight[i]);
                    A[1, 2] += ((bAy[i] * bAz[i] + bBy[i] * bBz[i] + bCy[i] * bCz[i]) * pdWeight[i]);
                    A[1, 3] += (bAy[i] * pdWeight[i]);
                    A[1, 4] += (bBy[i] * pdWeight[i]);
                    A[1, 5] += (bCy[i] * pdWeight[i]);
                    //======
                    A[2, 2] += ((bAz[i] * bAz[i] + bBz[i] * bBz[i] + bCz[i] * bCz[i]) * pdWeight[i]);
                    A[2, 3] += (bAz[i] * pdWeight[i]);
                    A[2, 4] += (bBz[i] * pdWeight[i]);
                    A[2, 5] += (bCz[i] * pdWeight[i]);
                }
                //======
                for (i = 0; i < 6; i++)
                {
                    // Both sides are divided by the total weight, and the lower triangle is
                    // mirrored from the upper; the diagonal entry is divided once because j runs
                    // up to i.
                    C[i] /= dShodimost;
                    for (j = 0; j <= i; j++)
                    {
                        A[j, i] /= dShodimost;
                        A[i, j] = A[j, i];
                    }
                }
                // The origin block of A is set to the identity, so the three origin corrections
                // couple only through the angle rows; off-diagonal entries among indices 3 to 5
                // stay 0.
                A[3, 3] = 1.0;
                A[4, 4] = 1.0;
                A[5, 5] = 1.0;
                //======
                SysLinEq(A, C, D);
                //======
                dDalphaOld = Math.Sqrt(Math.Abs(D[0] * D[0] + D[1] * D[1] + D[2] * D[2]));
                dDbetaOld = Math.Sqrt(Math.Abs(D[3] * D[3] + D[4] * D[4] + D[5] * D[5]));
                //======
                double dAlpha = pParms.Matrix.Alpha - D[0];
                double dBeta = pParms.Matrix.Beta - D[1];
                double dGamma = pParms.Matrix.Gamma - D[2];
                //======
                double dCmX = pParms.Origin.X - D[3];
                double dCmY = pParms.Origin.Y - D[4];
                double dCmZ = pParms.Origin.Z - D[5];
                //======
                pParmsNew.SetTransform(dCmX, dCmY, dCmZ, dAlpha, dBeta, dGamma);
                //======
                for (i = 0; i < nCountMeas; i++)
                {
                    // Scores the candidate transform on all points before it is accepted.
                    vec1[i] = new CalDriveFileMeasurement(veci2[i]);

                    vec1[i].Point = pParmsNew.Multiply(veci2[i].Point);
                    vec1[i].AER = AzElRange.FromPoint(vec1[i].Point);
                }

                rms = RMS_Transform(vec2, vec1, pdWeight, nCountMeas);

                // The step is accepted if RMS grows by no more than 1e-6; e.g. rmsold 0.010 and
                // rms 0.0100005 are accepted. Otherwise the loop ends with 1, and pParms keeps the
                // last accepted transform.
                if (rms > rmsold + 1.0E-6)
                {
                    IERR = 1;
                    break;
                }
                else
                {
                    pParms.SetTransform(pParmsNew);
                }

                // Reaching 30 iterations without meeting the step tolerances returns 2; pParms
                // then holds the 30th accepted update.
                if (iCountI == nCountsMax)
                {
                    IERR = 2;
                    break;
                }
            }

            return IERR;
        }
        /// <summary>
        /// Метод "Наилучшее согласие"
        /// Способ вычисления ошибки для преобразования. Используется для сравнения ошибки трансформации после каждой итерации.
        /// </summary>
        /// <param name="pVecMeas">исходный массив измеренных точек</param>
        /// <param name="pVecNomTr">преобразованный массив с эталонами</param>
        /// <param name="pDWeight">массив весовых значений</param>
        /// <param name="nCount">количестве точек во входном массиве</param>
        /// <returns>взвешенная среднеквадратичная ошибка для массива</returns>
        static double RMS_Transform(CalDriveFileMeasurement[] pVecMeas,
                                    CalDriveFileMeasurement[] pVecNomTr,
                                    double[] pDWeight,
                                    int nCount)
        {
            // Weighted RMS = sqrt(Σ w·|Δ|² / Σ w); e.g. weights 1 and 3 with point errors 0.1 and
            // 0.2 give sqrt(0.13 / 4) ≈ 0.1803. Both arrays are read with the same index, so
            // entries must correspond.
            double rms = 0.0;
            double dx, dy, dz;
            double dsum = 0.0;
            //======
            for (int i = 0; i < nCount; i++)
            {
                // Every weight counts in the denominator, so a weight sum of zero gives a
                // non-finite result.
                dsum += pDWeight[i];

                dx = pVecMeas[i].X - pVecNomTr[i].X;
                dy = pVecMeas[i].Y - pVecNomTr[i].Y;
                dz = pVecMeas[i].Z - pVecNomTr[i].Z;

                rms += (dx * dx + dy * dy + dz * dz) * pDWeight[i];
            }

            rms = Math.Sqrt(Math.Abs(rms / dsum));

            return rms;
        }
    }
}
