/*
 * Keeps one set of 107 double coefficients and a Loaded flag in public fields, and moves that set
 * in from or out to another instance, a configuration object, a string-keyed dictionary, a plain
 * text file of " name: value" lines and an XML element with one attribute per coefficient. The
 * text reader matches lines by their position in the file, so the writer and the reader must list
 * the coefficients in the same order. The XML reader finds each attribute by name, so attribute
 * order there does not matter. The text and XML loaders overwrite fields as they go, so a failure
 * partway leaves the earlier fields updated and the later ones unchanged. Both loaders accept sets
 * that lack the seventh-to-ninth order terms and set those terms to 0.0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
namespace Ralronix.CLR.Core
{
    /// <summary>
    /// Holds one full set of calibration coefficients as public fields. Every member that resets,
    /// copies, checks, converts or saves the set names each field by hand, so a new coefficient
    /// must be added to every one of those members.
    /// </summary>
    public class TMapper
    {
        // kept in a member so we could have versions which would
        // use different algorithms
        #region Private Data

       
        private const int c_nVerNum = 1;

        #endregion Private Data

        #region PublicData
        /// <summary>
        /// Only Reset and CopyFrom change this flag. The file, XML, dictionary and configuration
        /// loaders leave it as it was.
        /// </summary>
        public bool Loaded;

        /// <summary>
        /// dA1 heads a group of 19 fields: a base value and nine a/b pairs numbered 1 to 9. The
        /// text and XML readers require pairs 1 to 6 but treat pairs 7, 8 and 9 as optional,
        /// setting them to 0.0 when they are absent. The configuration and dictionary paths have no
        /// such distinction and always assign all 19 fields.
        /// </summary>
        public double dA1;
        public double dA1_a1;
        public double dA1_b1;
        public double dA1_a2;
        public double dA1_b2;
        public double dA1_a3;
        public double dA1_b3;
        public double dA1_a4;
        public double dA1_b4;
        public double dA1_a5;
        public double dA1_b5;
        public double dA1_a6;
        public double dA1_b6;
        public double dA1_a7;
        public double dA1_b7;
        public double dA1_a8;
        public double dA1_b8;
        public double dA1_a9;
        public double dA1_b9;
        /// <summary>
        /// The dA2 group has 9 fields: a base value and only the odd-numbered pairs 3, 5, 7 and 9.
        /// In the text and XML readers pairs 3 and 5 are required and pairs 7 and 9 are optional,
        /// so a short text file has four fewer lines in this block.
        /// </summary>
        public double dA2;
        public double dA2_a3;
        public double dA2_b3;
        public double dA2_a5;
        public double dA2_b5;
        public double dA2_a7;
        public double dA2_b7;
        public double dA2_a9;
        public double dA2_b9;
        /// <summary>
        /// dA3 has the same layout as dA1, a base value plus pairs 1 to 9, and the text and XML
        /// readers use the same rule for it, with pairs 7 to 9 optional.
        /// </summary>
        public double dA3;
        public double dA3_a1;
        public double dA3_b1;
        public double dA3_a2;
        public double dA3_b2;
        public double dA3_a3;
        public double dA3_b3;
        public double dA3_a4;
        public double dA3_b4;
        public double dA3_a5;
        public double dA3_b5;
        public double dA3_a6;
        public double dA3_b6;
        public double dA3_a7;
        public double dA3_b7;
        public double dA3_a8;
        public double dA3_b8;
        public double dA3_a9;
        public double dA3_b9;
        /// <summary>
        /// These eight values have no optional members. The text reader reads each of them without
        /// any condition, and the XML reader requires an attribute for each, so no file or element
        /// that lacks one of them loads.
        /// </summary>
        public double dAx;
        public double dAy;
        public double dD1;
        public double dD2;
        public double dD2_a1;
        public double dD2_b1;
        public double dX0;
        public double dY0;

        /// <summary>
        /// Nine C and S pairs. The first pair has no number and the rest are numbered 2 to 9. Pairs
        /// 7, 8 and 9 are the optional ones in the text and XML readers, and the first pair has its
        /// own _s values declared further down.
        /// </summary>
        public double dAz_AzC;
        public double dAz_AzS;
        public double dAz_2AzC;
        public double dAz_2AzS;
        public double dAz_3AzC;
        public double dAz_3AzS;
        public double dAz_4AzC;
        public double dAz_4AzS;
        public double dAz_5AzC;
        public double dAz_5AzS;
        public double dAz_6AzC;
        public double dAz_6AzS;
        public double dAz_7AzC;
        public double dAz_7AzS;
        public double dAz_8AzC;
        public double dAz_8AzS;
        public double dAz_9AzC;
        public double dAz_9AzS;

        /// <summary>
        /// Even-numbered C and S pairs 2, 4, 6 and 8, followed by dEl_ElS. Only pair 8 is optional
        /// in the text and XML readers. The matching dEl_ElC is declared further down, among the _s
        /// fields.
        /// </summary>
        public double dEl_2AzC;
        public double dEl_2AzS;
        public double dEl_4AzC;
        public double dEl_4AzS;
        public double dEl_6AzC;
        public double dEl_6AzS;
        public double dEl_8AzC;
        public double dEl_8AzS;
        public double dEl_ElS;

        /// <summary>
        /// Seven plus and minus terms and dTc. The text file writes and reads the a term before the
        /// b term for the plus sign, so its order differs from this declaration order. Both XML
        /// methods keep the declaration order.
        /// </summary>
        public double dB_plus;
        public double dA_plus;
        public double dD_plus;
        public double dB_minus;
        public double dA_minus;
        public double dC_minus;
        public double dD_minus;
        public double dTc;
        /// <summary>
        /// The _s fields come after the main groups here, but the text file puts each one beside
        /// its base coefficient, for example a1_s directly after a1 and ax_s after ay. The text and
        /// XML readers require each of them.
        /// </summary>
        public double dAy_s;
        public double dAx_s;
        public double dD2_s;
        public double dAz_AzC_s;
        public double dAz_AzS_s;
        public double dEl_ElC_s;
        public double dEl_ElS_s;
        /// <summary>
        /// dEl_ElC has no _s suffix but is declared between _s fields. Every member that lists the
        /// coefficients handles it, so it must keep a place in each of those lists if fields are
        /// reordered.
        /// </summary>
        public double dEl_ElC;
        public double dA3_b2_s;
        public double dA3_a2_s;

        /// <summary>
        /// dA1 and dA3 each have _s values for their base and for pair 2, while dA2 has only a base
        /// _s value. Together with the fields above, these make 107 coefficients.
        /// </summary>
        public double dEl_2AzC_s;
        public double dEl_2AzS_s;
        public double dA3_s;
        public double dA2_s;
        public double dA1_b2_s;
        public double dA1_a2_s;
        public double dA1_s;

        #endregion PublicData

        #region Construction

        /// <summary>
        /// Every field starts at 0.0 and Loaded starts false, which matches the state Reset
        /// produces.
        /// </summary>
        public TMapper()
        {
        }

        /// <summary>
        /// Builds an independent copy. All fields are doubles or a bool, so later changes to either
        /// object never reach the other.
        /// </summary>
        public TMapper(TMapper from)
        {
            // Throws if from is null, because CopyFrom reads its fields without checking.
            CopyFrom(from);
        }

        /// <summary>
        /// Clears every coefficient to 0.0 and marks the set as not loaded.
        /// </summary>
        public void Reset()
        {
            // Loaded is cleared before the coefficients. The order has no effect, because nothing
            // in this method reads the flag while the fields change.
            Loaded = false;

            // After these 107 assignments Valid returns true, because 0.0 is not NaN. A reset set
            // therefore passes Valid even though Loaded is false, so the two checks answer
            // different questions.
            dA1 = 0.0;
            dA1_a1 = 0.0;
            dA1_b1 = 0.0;
            dA1_a2 = 0.0;
            dA1_b2 = 0.0;
            dA1_a3 = 0.0;
            dA1_b3 = 0.0;
            dA1_a4 = 0.0;
            dA1_b4 = 0.0;
            dA1_a5 = 0.0;
            dA1_b5 = 0.0;
            dA1_a6 = 0.0;
            dA1_b6 = 0.0;
            dA1_a7 = 0.0;
            dA1_b7 = 0.0;
            dA1_a8 = 0.0;
            dA1_b8 = 0.0;
            dA1_a9 = 0.0;
            dA1_b9 = 0.0;
            dA2 = 0.0;
            dA2_a3 = 0.0;
            dA2_b3 = 0.0;
            dA2_a5 = 0.0;
            dA2_b5 = 0.0;
            dA2_a7 = 0.0;
            dA2_b7 = 0.0;
            dA2_a9 = 0.0;
            dA2_b9 = 0.0;
            dA3 = 0.0;
            dA3_a1 = 0.0;
            dA3_b1 = 0.0;
            dA3_a2 = 0.0;
            dA3_b2 = 0.0;
            dA3_a3 = 0.0;
            dA3_b3 = 0.0;
            dA3_a4 = 0.0;
            dA3_b4 = 0.0;
            dA3_a5 = 0.0;
            dA3_b5 = 0.0;
            dA3_a6 = 0.0;
            dA3_b6 = 0.0;
            dA3_a7 = 0.0;
            dA3_b7 = 0.0;
            dA3_a8 = 0.0;
            dA3_b8 = 0.0;
            dA3_a9 = 0.0;
            dA3_b9 = 0.0;
            // The assignments follow the declaration order, as CopyFrom and Valid do, so the three
            // lists can be compared line by line when a coefficient is added or removed.
            dAx = 0.0;
            dAy = 0.0;
            dD1 = 0.0;
            dD2 = 0.0;
            dD2_a1 = 0.0;
            dD2_b1 = 0.0;
            dX0 = 0.0;
            dY0 = 0.0;

            // The Az block clears 18 fields, from the unnumbered pair through pair 9. The text and
            // XML readers also zero pairs 7 to 9 when a short set is loaded, so those fields can
            // be 0.0 after either a reset or a load.
            dAz_AzC = 0.0;
            dAz_AzS = 0.0;
            dAz_2AzC = 0.0;
            dAz_2AzS = 0.0;
            dAz_3AzC = 0.0;
            dAz_3AzS = 0.0;
            dAz_4AzC = 0.0;
            dAz_4AzS = 0.0;
            dAz_5AzC = 0.0;
            dAz_5AzS = 0.0;
            dAz_6AzC = 0.0;
            dAz_6AzS = 0.0;
            dAz_7AzC = 0.0;
            dAz_7AzS = 0.0;
            dAz_8AzC = 0.0;
            dAz_8AzS = 0.0;
            dAz_9AzC = 0.0;
            dAz_9AzS = 0.0;

            dEl_2AzC = 0.0;
            dEl_2AzS = 0.0;
            dEl_4AzC = 0.0;
            dEl_4AzS = 0.0;
            dEl_6AzC = 0.0;
            dEl_6AzS = 0.0;
            dEl_8AzC = 0.0;
            dEl_8AzS = 0.0;
            dEl_ElS = 0.0;

            // The sign terms and dTc are cleared in declaration order, b before a. Order is
            // irrelevant here, and only the text format depends on the a-before-b order.
            dB_plus = 0.0;
            dA_plus = 0.0;
            dD_plus = 0.0;
            dB_minus = 0.0;
            dA_minus = 0.0;
            dC_minus = 0.0;
            dD_minus = 0.0;
            dTc = 0.0;
            dAy_s = 0.0;
            dAx_s = 0.0;
            dD2_s = 0.0;
            dAz_AzC_s = 0.0;
            dAz_AzS_s = 0.0;
            dEl_ElC_s = 0.0;
            dEl_ElS_s = 0.0;
            dEl_ElC = 0.0;
            dA3_b2_s = 0.0;
            dA3_a2_s = 0.0;

            // These last seven close the list of 107. A coefficient added to the class but left
            // out here would keep its old value through Reset.
            dEl_2AzC_s = 0.0;
            dEl_2AzS_s = 0.0;
            dA3_s = 0.0;
            dA2_s = 0.0;
            dA1_b2_s = 0.0;
            dA1_a2_s = 0.0;
            dA1_s = 0.0;
        }

        /// <summary>
        /// Fails only when a field is NaN. Infinity and very large values still pass, and Loaded is
        /// not checked.
        /// </summary>
        public bool Valid()
        {
            // Returns at the first NaN it finds, so the order of these checks does not change the
            // result.
            if (double.IsNaN(this.dA1)) return false;
            if (double.IsNaN(this.dA1_a1)) return false;
            if (double.IsNaN(this.dA1_b1)) return false;
            if (double.IsNaN(this.dA1_a2)) return false;
            if (double.IsNaN(this.dA1_b2)) return false;
            if (double.IsNaN(this.dA1_a3)) return false;
            if (double.IsNaN(this.dA1_b3)) return false;
            if (double.IsNaN(this.dA1_a4)) return false;
            if (double.IsNaN(this.dA1_b4)) return false;
            if (double.IsNaN(this.dA1_a5)) return false;
            if (double.IsNaN(this.dA1_b5)) return false;
            if (double.IsNaN(this.dA1_a6)) return false;
            if (double.IsNaN(this.dA1_b6)) return false;
            if (double.IsNaN(this.dA1_a7)) return false;
            if (double.IsNaN(this.dA1_b7)) return false;
            if (double.IsNaN(this.dA1_a8)) return false;
            if (double.IsNaN(this.dA1_b8)) return false;
            if (double.IsNaN(this.dA1_a9)) return false;
            if (double.IsNaN(this.dA1_b9)) return false;

            // The dA2 checks include pairs 7 and 9, which a short file or element leaves at 0.0
            // and which therefore pass. A NaN here can come from an attribute or line whose text
            // is "NaN", which Double.Parse with invariant culture turns into double.NaN.
            if (double.IsNaN(this.dA2)) return false;
            if (double.IsNaN(this.dA2_a3)) return false;
            if (double.IsNaN(this.dA2_b3)) return false;
            if (double.IsNaN(this.dA2_a5)) return false;
            if (double.IsNaN(this.dA2_b5)) return false;
            if (double.IsNaN(this.dA2_a7)) return false;
            if (double.IsNaN(this.dA2_b7)) return false;
            if (double.IsNaN(this.dA2_a9)) return false;
            if (double.IsNaN(this.dA2_b9)) return false;

            if (double.IsNaN(this.dA3)) return false;
            if (double.IsNaN(this.dA3_a1)) return false;
            if (double.IsNaN(this.dA3_b1)) return false;
            if (double.IsNaN(this.dA3_a2)) return false;
            if (double.IsNaN(this.dA3_b2)) return false;
            if (double.IsNaN(this.dA3_a3)) return false;
            if (double.IsNaN(this.dA3_b3)) return false;
            if (double.IsNaN(this.dA3_a4)) return false;
            if (double.IsNaN(this.dA3_b4)) return false;
            if (double.IsNaN(this.dA3_a5)) return false;
            if (double.IsNaN(this.dA3_b5)) return false;
            if (double.IsNaN(this.dA3_a6)) return false;
            if (double.IsNaN(this.dA3_b6)) return false;
            if (double.IsNaN(this.dA3_a7)) return false;
            if (double.IsNaN(this.dA3_b7)) return false;
            if (double.IsNaN(this.dA3_a8)) return false;
            if (double.IsNaN(this.dA3_b8)) return false;
            if (double.IsNaN(this.dA3_a9)) return false;
            if (double.IsNaN(this.dA3_b9)) return false;

            // A NaN can reach any field through direct assignment, CopyFrom from a set that
            // already holds one, a configuration object or a dictionary entry. That is why each of
            // the 107 fields has its own check rather than only the ones the file readers touch.
            if (double.IsNaN(this.dAx)) return false;
            if (double.IsNaN(this.dAy)) return false;
            if (double.IsNaN(this.dD1)) return false;
            if (double.IsNaN(this.dD2)) return false;
            if (double.IsNaN(this.dD2_a1)) return false;
            if (double.IsNaN(this.dD2_b1)) return false;
            if (double.IsNaN(this.dX0)) return false;
            if (double.IsNaN(this.dY0)) return false;
    
            // AzC_AzS
            if (double.IsNaN(this.dAz_AzC)) return false;
            if (double.IsNaN(this.dAz_AzS)) return false;
            if (double.IsNaN(this.dAz_2AzC)) return false;
            if (double.IsNaN(this.dAz_2AzS)) return false;
            if (double.IsNaN(this.dAz_3AzC)) return false;
            if (double.IsNaN(this.dAz_3AzS)) return false;
            if (double.IsNaN(this.dAz_4AzC)) return false;
            if (double.IsNaN(this.dAz_4AzS)) return false;
            if (double.IsNaN(this.dAz_5AzC)) return false;
            if (double.IsNaN(this.dAz_5AzS)) return false;
            if (double.IsNaN(this.dAz_6AzC)) return false;
            if (double.IsNaN(this.dAz_6AzS)) return false;
            if (double.IsNaN(this.dAz_7AzC)) return false;
            if (double.IsNaN(this.dAz_7AzS)) return false;
            if (double.IsNaN(this.dAz_8AzC)) return false;
            if (double.IsNaN(this.dAz_8AzS)) return false;
            if (double.IsNaN(this.dAz_9AzC)) return false;
            if (double.IsNaN(this.dAz_9AzS)) return false;

            // El_AzC_AzS
            if (double.IsNaN(this.dEl_2AzC)) return false;
            if (double.IsNaN(this.dEl_2AzS)) return false;
            if (double.IsNaN(this.dEl_4AzC)) return false;
            if (double.IsNaN(this.dEl_4AzS)) return false;
            if (double.IsNaN(this.dEl_6AzC)) return false;
            if (double.IsNaN(this.dEl_6AzS)) return false;
            if (double.IsNaN(this.dEl_8AzC)) return false;
            if (double.IsNaN(this.dEl_8AzS)) return false;
            if (double.IsNaN(this.dEl_ElS)) return false;

            // The sign terms and dTc come next. For example, dC_minus = 0.0 / 0.0 produces NaN and
            // makes Valid return false, while dC_minus = 1.0 / 0.0 gives infinity and does not.
            if (double.IsNaN(this.dB_plus)) return false;
            if (double.IsNaN(this.dA_plus)) return false;
            if (double.IsNaN(this.dD_plus)) return false;
            if (double.IsNaN(this.dB_minus)) return false;
            if (double.IsNaN(this.dA_minus)) return false;
            if (double.IsNaN(this.dC_minus)) return false;
            if (double.IsNaN(this.dD_minus)) return false;
            if (double.IsNaN(this.dTc)) return false;

            // The _s checks follow the declaration order, not the order the text file uses. As
            // with the other checks, their position has no effect on the result.
            if (double.IsNaN(this.dAy_s)) return false;
            if (double.IsNaN(this.dAx_s)) return false;
            if (double.IsNaN(this.dD2_s)) return false;
            if (double.IsNaN(this.dAz_AzC_s)) return false;
            if (double.IsNaN(this.dAz_AzS_s)) return false;
            if (double.IsNaN(this.dEl_ElC_s)) return false;
            if (double.IsNaN(this.dEl_ElS_s)) return false;
            if (double.IsNaN(this.dEl_ElC)) return false;
            if (double.IsNaN(this.dA3_b2_s)) return false;
            if (double.IsNaN(this.dA3_a2_s)) return false;

            // El_AzC_AzS
            if (double.IsNaN(this.dEl_2AzC_s)) return false;
            if (double.IsNaN(this.dEl_2AzS_s)) return false;
            if (double.IsNaN(this.dA3_s)) return false;
            if (double.IsNaN(this.dA2_s)) return false;
            if (double.IsNaN(this.dA1_b2_s)) return false;
            if (double.IsNaN(this.dA1_a2_s)) return false;
            if (double.IsNaN(this.dA1_s)) return false;

            // Reached only when all 107 checks found a number, for example straight after Reset or
            // after loading a file whose values all parsed as ordinary numbers.
            return true;
        }

        /// <summary>
        /// Copies Loaded as well as the coefficients, so the copy has the same loaded state as the
        /// source.
        /// </summary>
        public void CopyFrom(TMapper from)
        {
            // If from is null, reading from.Loaded throws NullReferenceException before any field
            // of this object changes. Passing this object itself is harmless, because every field
            // is then assigned its own value.
            this.Loaded = from.Loaded;

            // Each coefficient is a double, so each assignment copies the value and the two
            // objects share nothing afterwards.
            this.dA1        = from.dA1;
            this.dA1_a1     = from.dA1_a1;
            this.dA1_b1     = from.dA1_b1;
            this.dA1_a2     = from.dA1_a2;
            this.dA1_b2     = from.dA1_b2;
            this.dA1_a3     = from.dA1_a3;
            this.dA1_b3     = from.dA1_b3;
            this.dA1_a4     = from.dA1_a4;
            this.dA1_b4     = from.dA1_b4;
            this.dA1_a5     = from.dA1_a5;
            this.dA1_b5     = from.dA1_b5;
            this.dA1_a6     = from.dA1_a6;
            this.dA1_b6     = from.dA1_b6;
            this.dA1_a7     = from.dA1_a7;
            this.dA1_b7     = from.dA1_b7;
            this.dA1_a8     = from.dA1_a8;
            this.dA1_b8     = from.dA1_b8;
            this.dA1_a9     = from.dA1_a9;
            this.dA1_b9     = from.dA1_b9;
            this.dA2        = from.dA2;
            this.dA2_a3     = from.dA2_a3;
            this.dA2_b3     = from.dA2_b3;
            this.dA2_a5     = from.dA2_a5;
            this.dA2_b5     = from.dA2_b5;
            this.dA2_a7     = from.dA2_a7;
            this.dA2_b7     = from.dA2_b7;
            this.dA2_a9     = from.dA2_a9;
            this.dA2_b9     = from.dA2_b9;
            this.dA3        = from.dA3;
            this.dA3_a1     = from.dA3_a1;
            this.dA3_b1     = from.dA3_b1;
            this.dA3_a2     = from.dA3_a2;
            this.dA3_b2     = from.dA3_b2;
            this.dA3_a3     = from.dA3_a3;
            this.dA3_b3     = from.dA3_b3;
            this.dA3_a4     = from.dA3_a4;
            this.dA3_b4     = from.dA3_b4;
            this.dA3_a5     = from.dA3_a5;
            this.dA3_b5     = from.dA3_b5;
            this.dA3_a6     = from.dA3_a6;
            this.dA3_b6     = from.dA3_b6;
            this.dA3_a7     = from.dA3_a7;
            this.dA3_b7     = from.dA3_b7;
            this.dA3_a8     = from.dA3_a8;
            this.dA3_b8     = from.dA3_b8;
            this.dA3_a9     = from.dA3_a9;
            this.dA3_b9     = from.dA3_b9;
            this.dAx        = from.dAx;
            this.dAy        = from.dAy;
            this.dD1        = from.dD1;
            this.dD2        = from.dD2;
            this.dD2_a1     = from.dD2_a1;
            this.dD2_b1     = from.dD2_b1;
            this.dX0        = from.dX0;
            this.dY0        = from.dY0;
            
            // The 18 Az fields are copied as one block, pairs 7 to 9 included, so a zeroed
            // higher-order term in the source stays zeroed in the copy.
            this.dAz_AzC    = from.dAz_AzC;
            this.dAz_AzS    = from.dAz_AzS;
            this.dAz_2AzC   = from.dAz_2AzC;
            this.dAz_2AzS   = from.dAz_2AzS;
            this.dAz_3AzC   = from.dAz_3AzC;
            this.dAz_3AzS   = from.dAz_3AzS;
            this.dAz_4AzC   = from.dAz_4AzC;
            this.dAz_4AzS   = from.dAz_4AzS;
            this.dAz_5AzC   = from.dAz_5AzC;
            this.dAz_5AzS   = from.dAz_5AzS;
            this.dAz_6AzC   = from.dAz_6AzC;
            this.dAz_6AzS   = from.dAz_6AzS;
            this.dAz_7AzC   = from.dAz_7AzC;
            this.dAz_7AzS   = from.dAz_7AzS;
            this.dAz_8AzC   = from.dAz_8AzC;
            this.dAz_8AzS   = from.dAz_8AzS;
            this.dAz_9AzC   = from.dAz_9AzC;
            this.dAz_9AzS   = from.dAz_9AzS;

            this.dEl_2AzC  = from.dEl_2AzC;
            this.dEl_2AzS  = from.dEl_2AzS;
            this.dEl_4AzC  = from.dEl_4AzC;
            this.dEl_4AzS  = from.dEl_4AzS;
            this.dEl_6AzC  = from.dEl_6AzC;
            this.dEl_6AzS  = from.dEl_6AzS;
            this.dEl_8AzC  = from.dEl_8AzC;
            this.dEl_8AzS  = from.dEl_8AzS;
            this.dEl_ElS   = from.dEl_ElS;

            // The sign terms and dTc are copied in declaration order, as in Reset and Valid.
            this.dB_plus = from.dB_plus;
            this.dA_plus = from.dA_plus;
            this.dD_plus = from.dD_plus;
            this.dB_minus = from.dB_minus;
            this.dA_minus = from.dA_minus;
            this.dC_minus = from.dC_minus;
            this.dD_minus = from.dD_minus;
            this.dTc = from.dTc;
            this.dAy_s = from.dAy_s;
            this.dAx_s = from.dAx_s;
            this.dD2_s = from.dD2_s;
            this.dAz_AzC_s = from.dAz_AzC_s;
            this.dAz_AzS_s = from.dAz_AzS_s;
            this.dEl_ElC_s = from.dEl_ElC_s;
            this.dEl_ElS_s = from.dEl_ElS_s;
            this.dEl_ElC = from.dEl_ElC;
            this.dA3_b2_s = from.dA3_b2_s;
            this.dA3_a2_s = from.dA3_a2_s;

            // A coefficient left out of this list would keep this object's previous value, so the
            // copy would differ from the source without any error.
            this.dEl_2AzC_s = from.dEl_2AzC_s;
            this.dEl_2AzS_s = from.dEl_2AzS_s;
            this.dA3_s = from.dA3_s;
            this.dA2_s = from.dA2_s;
            this.dA1_b2_s = from.dA1_b2_s;
            this.dA1_a2_s = from.dA1_a2_s;
            this.dA1_s = from.dA1_s;
        }


        /// <summary>
        /// Takes every coefficient from the configuration object. Loaded is neither read nor
        /// changed.
        /// </summary>
        public void FromCfgCompensation(CfgCompensation cfg)
        {
            // Each line pairs a field with a cfg property of matching name, where the letter after
            // an underscore is upper case on cfg. For example, cfg.A1_A1 feeds dA1_a1 and
            // cfg.A1_B1 feeds dA1_b1. ToCfgCompensation uses the same pairs in the opposite
            // direction.
            dA1 = cfg.A1;
            dA1_a1 = cfg.A1_A1;
            dA1_b1 = cfg.A1_B1;
            dA1_a2 = cfg.A1_A2;
            dA1_b2 = cfg.A1_B2;
            dA1_a3 = cfg.A1_A3;
            dA1_b3 = cfg.A1_B3;
            dA1_a4 = cfg.A1_A4;
            dA1_b4 = cfg.A1_B4;
            dA1_a5 = cfg.A1_A5;
            dA1_b5 = cfg.A1_B5;
            dA1_a6 = cfg.A1_A6;
            dA1_b6 = cfg.A1_B6;
            dA1_a7 = cfg.A1_A7;
            dA1_b7 = cfg.A1_B7;
            dA1_a8 = cfg.A1_A8;
            dA1_b8 = cfg.A1_B8;
            dA1_a9 = cfg.A1_A9;
            dA1_b9 = cfg.A1_B9;

            // Unlike the text and XML readers, this method treats no term as optional. The 7 and 9
            // pairs of dA2 are taken from cfg like any other value, so whatever cfg holds for them
            // replaces the current fields.
            dA2 = cfg.A2;
            dA2_a3 = cfg.A2_A3;
            dA2_b3 = cfg.A2_B3;
            dA2_a5 = cfg.A2_A5;
            dA2_b5 = cfg.A2_B5;
            dA2_a7 = cfg.A2_A7;
            dA2_b7 = cfg.A2_B7;
            dA2_a9 = cfg.A2_A9;
            dA2_b9 = cfg.A2_B9;

            // The dA3 block takes all 19 values, including pairs 7 to 9, in the same order as the
            // fields.
            dA3 = cfg.A3;
            dA3_a1 = cfg.A3_A1;
            dA3_b1 = cfg.A3_B1;
            dA3_a2 = cfg.A3_A2;
            dA3_b2 = cfg.A3_B2;
            dA3_a3 = cfg.A3_A3;
            dA3_b3 = cfg.A3_B3;
            dA3_a4 = cfg.A3_A4;
            dA3_b4 = cfg.A3_B4;
            dA3_a5 = cfg.A3_A5;
            dA3_b5 = cfg.A3_B5;
            dA3_a6 = cfg.A3_A6;
            dA3_b6 = cfg.A3_B6;
            dA3_a7 = cfg.A3_A7;
            dA3_b7 = cfg.A3_B7;
            dA3_a8 = cfg.A3_A8;
            dA3_b8 = cfg.A3_B8;
            dA3_a9 = cfg.A3_A9;
            dA3_b9 = cfg.A3_B9;

            dAx = cfg.Ax;
            dAy = cfg.Ay;
            dD1 = cfg.D1;
            dD2 = cfg.D2;
            dD2_a1 = cfg.D2_A1;
            dD2_b1 = cfg.D2_B1;
            dX0 = cfg.X0;
            dY0 = cfg.Y0;

            // Az names are the same on both sides apart from the leading d, for example
            // cfg.Az_2AzC feeds dAz_2AzC.
            dAz_AzC = cfg.Az_AzC;
            dAz_AzS = cfg.Az_AzS;
            dAz_2AzC = cfg.Az_2AzC;
            dAz_2AzS = cfg.Az_2AzS;
            dAz_3AzC = cfg.Az_3AzC;
            dAz_3AzS = cfg.Az_3AzS;
            dAz_4AzC = cfg.Az_4AzC;
            dAz_4AzS = cfg.Az_4AzS;
            dAz_5AzC = cfg.Az_5AzC;
            dAz_5AzS = cfg.Az_5AzS;
            dAz_6AzC = cfg.Az_6AzC;
            dAz_6AzS = cfg.Az_6AzS;
            dAz_7AzC = cfg.Az_7AzC;
            dAz_7AzS = cfg.Az_7AzS;
            dAz_8AzC = cfg.Az_8AzC;
            dAz_8AzS = cfg.Az_8AzS;
            dAz_9AzC = cfg.Az_9AzC;
            dAz_9AzS = cfg.Az_9AzS;

            dEl_2AzC = cfg.El_2AzC;
            dEl_2AzS = cfg.El_2AzS;
            dEl_4AzC = cfg.El_4AzC;
            dEl_4AzS = cfg.El_4AzS;
            dEl_6AzC = cfg.El_6AzC;
            dEl_6AzS = cfg.El_6AzS;
            dEl_8AzC = cfg.El_8AzC;
            dEl_8AzS = cfg.El_8AzS;
            dEl_ElS = cfg.El_ElS;

            // The sign names differ in the case of the sign word: cfg.B_Plus feeds dB_plus and
            // cfg.C_Minus feeds dC_minus.
            dB_plus = cfg.B_Plus;
            dA_plus = cfg.A_Plus;
            dD_plus = cfg.D_Plus;
            dB_minus = cfg.B_Minus;
            dA_minus = cfg.A_Minus;
            dC_minus = cfg.C_Minus;
            dD_minus = cfg.D_Minus;
            dTc = cfg.Tc;

            // The _s names keep a lower-case s on both sides, as in cfg.A3_B2_s feeding dA3_b2_s,
            // while the letter after the first underscore follows the upper-case rule.
            dAy_s     = cfg.Ay_s;
            dAx_s     = cfg.Ax_s;
            dD2_s     = cfg.D2_s;
            dAz_AzC_s = cfg.Az_AzC_s;
            dAz_AzS_s = cfg.Az_AzS_s;
            dEl_ElC_s = cfg.El_ElC_s;
            dEl_ElS_s = cfg.El_ElS_s;
            dEl_ElC   = cfg.El_ElC;
            dA3_b2_s  = cfg.A3_B2_s;
            dA3_a2_s  = cfg.A3_A2_s;

            // The last seven values bring the total taken from cfg to 107, one for each
            // coefficient field.
            dEl_2AzC_s = cfg.El_2AzC_s;
            dEl_2AzS_s = cfg.El_2AzS_s;
            dA3_s     = cfg.A3_s;
            dA2_s     = cfg.A2_s;
            dA1_b2_s  = cfg.A1_B2_s;
            dA1_a2_s  = cfg.A1_A2_s;
            dA1_s     = cfg.A1_s;
        }

        /// <summary>
        /// Writes every coefficient into the given configuration object. The caller owns cfg, and
        /// it must not be null.
        /// </summary>
        public void ToCfgCompensation(CfgCompensation cfg)
        {
        
            // This overwrites 107 properties of cfg and sets no other member of it. Loaded has no
            // counterpart, so the flag does not travel through a configuration object in either
            // direction.
            cfg.A1       = dA1;
            cfg.A1_A1    = dA1_a1;
            cfg.A1_B1    = dA1_b1;
            cfg.A1_A2    = dA1_a2;
            cfg.A1_B2    = dA1_b2;
            cfg.A1_A3    = dA1_a3;
            cfg.A1_B3    = dA1_b3;
            cfg.A1_A4    = dA1_a4;
            cfg.A1_B4    = dA1_b4;
            cfg.A1_A5    = dA1_a5;
            cfg.A1_B5    = dA1_b5;
            cfg.A1_A6    = dA1_a6;
            cfg.A1_B6    = dA1_b6;
            cfg.A1_A7    = dA1_a7;
            cfg.A1_B7    = dA1_b7;
            cfg.A1_A8    = dA1_a8;
            cfg.A1_B8    = dA1_b8;
            cfg.A1_A9    = dA1_a9;
            cfg.A1_B9    = dA1_b9;

            // The dA2 values go out in field order, including pairs 7 and 9 even when they hold
            // 0.0, so cfg always receives a complete set.
            cfg.A2       = dA2;
            cfg.A2_A3    = dA2_a3;
            cfg.A2_B3    = dA2_b3;
            cfg.A2_A5    = dA2_a5;
            cfg.A2_B5    = dA2_b5;
            cfg.A2_A7    = dA2_a7;
            cfg.A2_B7    = dA2_b7;
            cfg.A2_A9    = dA2_a9;
            cfg.A2_B9    = dA2_b9;

            cfg.A3       = dA3;
            cfg.A3_A1    = dA3_a1;
            cfg.A3_B1    = dA3_b1;
            cfg.A3_A2    = dA3_a2;
            cfg.A3_B2    = dA3_b2;
            cfg.A3_A3    = dA3_a3;
            cfg.A3_B3    = dA3_b3;
            cfg.A3_A4    = dA3_a4;
            cfg.A3_B4    = dA3_b4;
            cfg.A3_A5    = dA3_a5;
            cfg.A3_B5    = dA3_b5;
            cfg.A3_A6    = dA3_a6;
            cfg.A3_B6    = dA3_b6;
            cfg.A3_A7    = dA3_a7;
            cfg.A3_B7    = dA3_b7;
            cfg.A3_A8    = dA3_a8;
            cfg.A3_B8    = dA3_b8;
            cfg.A3_A9    = dA3_a9;
            cfg.A3_B9    = dA3_b9;

            cfg.Ax       = dAx;
            cfg.Ay       = dAy;
            cfg.D1       = dD1;
            cfg.D2       = dD2;
            cfg.D2_A1    = dD2_a1;
            cfg.D2_B1    = dD2_b1;
            cfg.X0       = dX0;
            cfg.Y0       = dY0;
        
            // The Az block writes all nine pairs. This method does not zero or skip the higher
            // orders the way the short text layout does.
            cfg.Az_AzC   = dAz_AzC;
            cfg.Az_AzS   = dAz_AzS;
            cfg.Az_2AzC  = dAz_2AzC;
            cfg.Az_2AzS  = dAz_2AzS;
            cfg.Az_3AzC  = dAz_3AzC;
            cfg.Az_3AzS  = dAz_3AzS;
            cfg.Az_4AzC  = dAz_4AzC;
            cfg.Az_4AzS  = dAz_4AzS;
            cfg.Az_5AzC  = dAz_5AzC;
            cfg.Az_5AzS  = dAz_5AzS;
            cfg.Az_6AzC  = dAz_6AzC;
            cfg.Az_6AzS  = dAz_6AzS;
            cfg.Az_7AzC  = dAz_7AzC;
            cfg.Az_7AzS  = dAz_7AzS;
            cfg.Az_8AzC  = dAz_8AzC;
            cfg.Az_8AzS  = dAz_8AzS;
            cfg.Az_9AzC  = dAz_9AzC;
            cfg.Az_9AzS  = dAz_9AzS;

            cfg.El_2AzC  = dEl_2AzC;
            cfg.El_2AzS  = dEl_2AzS;
            cfg.El_4AzC  = dEl_4AzC;
            cfg.El_4AzS  = dEl_4AzS;
            cfg.El_6AzC  = dEl_6AzC;
            cfg.El_6AzS  = dEl_6AzS;
            cfg.El_8AzC  = dEl_8AzC;
            cfg.El_8AzS  = dEl_8AzS;
            cfg.El_ElS   = dEl_ElS;

            // The sign group goes out b before a, in declaration order. This has no effect,
            // because each value goes to a named property.
            cfg.B_Plus   = dB_plus;
            cfg.A_Plus   = dA_plus;
            cfg.D_Plus   = dD_plus;
            cfg.B_Minus  = dB_minus;
            cfg.A_Minus  = dA_minus;
            cfg.C_Minus  = dC_minus;
            cfg.D_Minus  = dD_minus;
            cfg.Tc       = dTc;
            cfg.Ay_s     = dAy_s;
            cfg.Ax_s     = dAx_s;
            cfg.D2_s     = dD2_s;
            cfg.Az_AzC_s = dAz_AzC_s;
            cfg.Az_AzS_s = dAz_AzS_s;
            cfg.El_ElC_s = dEl_ElC_s;
            cfg.El_ElS_s = dEl_ElS_s;
            cfg.El_ElC   = dEl_ElC;
            cfg.A3_B2_s  = dA3_b2_s;
            cfg.A3_A2_s  = dA3_a2_s;

            // These seven assignments complete the 107. A coefficient added to the class must get
            // a matching property here and in FromCfgCompensation, or it will not reach cfg.
            cfg.El_2AzC_s  = dEl_2AzC_s;
            cfg.El_2AzS_s  = dEl_2AzS_s;
            cfg.A3_s     = dA3_s;
            cfg.A2_s     = dA2_s;
            cfg.A1_B2_s  = dA1_b2_s;
            cfg.A1_A2_s  = dA1_a2_s;
            cfg.A1_s     = dA1_s;
        }

        /// <summary>
        /// Keys are matched exactly, and each literal is lower-cased first. With the default
        /// comparer, the table must use lower-case keys; an entry such as "A3_a3" is never found.
        /// Any key that is missing sets its field to 0.0 and raises no error.
        /// </summary>
        public void FillFromRawDataDictionary(Dictionary<string, double> dict)
        {
            // Each of the 107 fields is assigned from a lookup, so a dictionary that holds only
            // "a1" = 2.5 and "tc" = 1.0 sets dA1 to 2.5, dTc to 1.0 and every other coefficient to
            // 0.0. An empty dictionary therefore zeroes the coefficients like Reset but leaves
            // Loaded unchanged.
            dA1 = SafeDictLookup(dict, ("a1".ToLower()));
            // Each _s key is looked up right after its base key, which is the neighbour order the
            // text file uses. The order has no effect here, because each lookup stands alone.
            dA1_s = SafeDictLookup(dict, ("a1_s".ToLower()));
            dA1_a1 = SafeDictLookup(dict, ("a1_a1".ToLower()));
            dA1_b1 = SafeDictLookup(dict, ("a1_b1".ToLower()));
            dA1_a2 = SafeDictLookup(dict, ("a1_a2".ToLower()));
            dA1_b2 = SafeDictLookup(dict, ("a1_b2".ToLower()));
            // The keys for the pair-2 _s values are "a1_a2_s" and "a1_b2_s". A key with the _s
            // suffix and one without it never affect each other.
            dA1_a2_s = SafeDictLookup(dict, ("a1_a2_s".ToLower()));
            dA1_b2_s = SafeDictLookup(dict, ("a1_b2_s".ToLower()));
            dA1_a3 = SafeDictLookup(dict, ("a1_a3".ToLower()));
            dA1_b3 = SafeDictLookup(dict, ("a1_b3".ToLower()));
            dA1_a4 = SafeDictLookup(dict, ("a1_a4".ToLower()));
            dA1_b4 = SafeDictLookup(dict, ("a1_b4".ToLower()));
            dA1_a5 = SafeDictLookup(dict, ("a1_a5".ToLower()));
            dA1_b5 = SafeDictLookup(dict, ("a1_b5".ToLower()));
            dA1_a6 = SafeDictLookup(dict, ("a1_a6".ToLower()));
            dA1_b6 = SafeDictLookup(dict, ("a1_b6".ToLower()));
            dA1_a7 = SafeDictLookup(dict, ("a1_a7".ToLower()));
            dA1_b7 = SafeDictLookup(dict, ("a1_b7".ToLower()));
            dA1_a8 = SafeDictLookup(dict, ("a1_a8".ToLower()));
            dA1_b8 = SafeDictLookup(dict, ("a1_b8".ToLower()));
            dA1_a9 = SafeDictLookup(dict, ("a1_a9".ToLower()));
            dA1_b9 = SafeDictLookup(dict, ("a1_b9".ToLower()));

            // The A2 pairs are looked up before dA2 itself. This is only a listing order. There is
            // no optional handling here, so a missing "a2_a7" gives 0.0 in the same way as a
            // missing "a2_a3".
            dA2_a3 = SafeDictLookup(dict, ("a2_a3".ToLower()));
            dA2_b3 = SafeDictLookup(dict, ("a2_b3".ToLower()));
            dA2_a5 = SafeDictLookup(dict, ("a2_a5".ToLower()));
            dA2_b5 = SafeDictLookup(dict, ("a2_b5".ToLower()));
            dA2_a7 = SafeDictLookup(dict, ("a2_a7".ToLower()));
            dA2_b7 = SafeDictLookup(dict, ("a2_b7".ToLower()));
            dA2_a9 = SafeDictLookup(dict, ("a2_a9".ToLower()));
            dA2_b9 = SafeDictLookup(dict, ("a2_b9".ToLower()));
            dA2 = SafeDictLookup(dict, ("a2".ToLower()));
            dA2_s = SafeDictLookup(dict, ("a2_s".ToLower()));

            // The first eight A3 keys are written in lower case. The mixed-case literals further
            // down end up in the same form.
            dA3 = SafeDictLookup(dict, ("a3".ToLower()));
            dA3_s = SafeDictLookup(dict, ("a3_s".ToLower()));
            dA3_a1 = SafeDictLookup(dict, ("a3_a1".ToLower()));
            dA3_b1 = SafeDictLookup(dict, ("a3_b1".ToLower()));
            dA3_a2 = SafeDictLookup(dict, ("a3_a2".ToLower()));
            dA3_b2 = SafeDictLookup(dict, ("a3_b2".ToLower()));
            dA3_a2_s = SafeDictLookup(dict, ("a3_a2_s".ToLower()));
            dA3_b2_s = SafeDictLookup(dict, ("a3_b2_s".ToLower()));
            // These literals are lower-cased before lookup, so they look up "a3_a3" and the like,
            // the same spelling as the other a3 keys.
            dA3_a3 = SafeDictLookup(dict, ("A3_a3".ToLower()));
            dA3_b3 = SafeDictLookup(dict, ("A3_b3".ToLower()));
            dA3_a4 = SafeDictLookup(dict, ("A3_a4".ToLower()));
            dA3_b4 = SafeDictLookup(dict, ("A3_b4".ToLower()));
            dA3_a5 = SafeDictLookup(dict, ("A3_a5".ToLower()));
            dA3_b5 = SafeDictLookup(dict, ("A3_b5".ToLower()));
            dA3_a6 = SafeDictLookup(dict, ("A3_a6".ToLower()));
            dA3_b6 = SafeDictLookup(dict, ("A3_b6".ToLower()));
            dA3_a7 = SafeDictLookup(dict, ("A3_a7".ToLower()));
            dA3_b7 = SafeDictLookup(dict, ("A3_b7".ToLower()));
            dA3_a8 = SafeDictLookup(dict, ("A3_a8".ToLower()));
            dA3_b8 = SafeDictLookup(dict, ("A3_b8".ToLower()));
            dA3_a9 = SafeDictLookup(dict, ("A3_a9".ToLower()));
            dA3_b9 = SafeDictLookup(dict, ("A3_b9".ToLower()));

            // Keys are the field names without the leading d, in lower case: "ax" feeds dAx and
            // "ax_s" feeds dAx_s.
            dAx = SafeDictLookup(dict, ("ax".ToLower()));
            dAy = SafeDictLookup(dict, ("ay".ToLower()));

            dAx_s = SafeDictLookup(dict, ("ax_s".ToLower()));
            dAy_s = SafeDictLookup(dict, ("ay_s".ToLower()));

            dD1 = SafeDictLookup(dict, ("d1".ToLower()));
            dD2 = SafeDictLookup(dict, ("d2".ToLower()));
            dD2_s = SafeDictLookup(dict, ("d2_s".ToLower()));
            // "D2_a1" becomes "d2_a1" after ToLower, the same form as the neighbouring "d2" and
            // "d2_s" keys.
            dD2_a1 = SafeDictLookup(dict, ("D2_a1".ToLower()));
            dD2_b1 = SafeDictLookup(dict, ("D2_b1".ToLower()));

            dX0 = SafeDictLookup(dict, ("x0".ToLower()));
            dY0 = SafeDictLookup(dict, ("y0".ToLower()));

            // Mixed-case literals such as "Az_2AzC" are looked up as "az_2azc". A dictionary that
            // holds the mixed-case spelling matches only if it was built with a case-insensitive
            // comparer.
            dAz_AzC = SafeDictLookup(dict, ("Az_AzC".ToLower()));
            dAz_AzS = SafeDictLookup(dict, ("Az_AzS".ToLower()));

            dAz_AzC_s = SafeDictLookup(dict, ("Az_AzC_s".ToLower()));
            dAz_AzS_s = SafeDictLookup(dict, ("Az_AzS_s".ToLower()));

            dAz_2AzC = SafeDictLookup(dict, ("Az_2AzC".ToLower()));
            dAz_2AzS = SafeDictLookup(dict, ("Az_2AzS".ToLower()));
            dAz_3AzC = SafeDictLookup(dict, ("Az_3AzC".ToLower()));
            dAz_3AzS = SafeDictLookup(dict, ("Az_3AzS".ToLower()));
            dAz_4AzC = SafeDictLookup(dict, ("Az_4AzC".ToLower()));
            dAz_4AzS = SafeDictLookup(dict, ("Az_4AzS".ToLower()));
            dAz_5AzC = SafeDictLookup(dict, ("Az_5AzC".ToLower()));
            dAz_5AzS = SafeDictLookup(dict, ("Az_5AzS".ToLower()));
            dAz_6AzC = SafeDictLookup(dict, ("Az_6AzC".ToLower()));
            dAz_6AzS = SafeDictLookup(dict, ("Az_6AzS".ToLower()));
            dAz_7AzC = SafeDictLookup(dict, ("Az_7AzC".ToLower()));
            dAz_7AzS = SafeDictLookup(dict, ("Az_7AzS".ToLower()));
            dAz_8AzC = SafeDictLookup(dict, ("Az_8AzC".ToLower()));
            dAz_8AzS = SafeDictLookup(dict, ("Az_8AzS".ToLower()));
            dAz_9AzC = SafeDictLookup(dict, ("Az_9AzC".ToLower()));
            dAz_9AzS = SafeDictLookup(dict, ("Az_9AzS".ToLower()));

            // The El keys include the pair-2 _s values and the unpaired "el_els" and "el_elc". As
            // elsewhere, a missing key gives 0.0 without an error.
            dEl_2AzC = SafeDictLookup(dict, ("El_2AzC".ToLower()));
            dEl_2AzS = SafeDictLookup(dict, ("El_2AzS".ToLower()));
            dEl_2AzC_s = SafeDictLookup(dict, ("El_2AzC_s".ToLower()));
            dEl_2AzS_s = SafeDictLookup(dict, ("El_2AzS_s".ToLower()));
            dEl_4AzC = SafeDictLookup(dict, ("El_4AzC".ToLower()));
            dEl_4AzS = SafeDictLookup(dict, ("El_4AzS".ToLower()));
            dEl_6AzC = SafeDictLookup(dict, ("El_6AzC".ToLower()));
            dEl_6AzS = SafeDictLookup(dict, ("El_6AzS".ToLower()));
            dEl_8AzC = SafeDictLookup(dict, ("El_8AzC".ToLower()));
            dEl_8AzS = SafeDictLookup(dict, ("El_8AzS".ToLower()));
            dEl_ElS = SafeDictLookup(dict, ("El_ElS".ToLower()));
            dEl_ElC = SafeDictLookup(dict, ("El_ElC".ToLower()));

            dEl_ElS_s = SafeDictLookup(dict, ("El_ElS_s".ToLower()));
            dEl_ElC_s = SafeDictLookup(dict, ("El_ElC_s".ToLower()));

            // The sign keys use lower-case words, for example "b_plus" and "c_minus", so dB_plus
            // is read from "b_plus".
            dB_plus = SafeDictLookup(dict, ("b_plus".ToLower()));
            dA_plus = SafeDictLookup(dict, ("a_plus".ToLower()));
            dD_plus = SafeDictLookup(dict, ("d_plus".ToLower()));
            dB_minus = SafeDictLookup(dict, ("b_minus".ToLower()));
            dA_minus = SafeDictLookup(dict, ("a_minus".ToLower()));
            dC_minus = SafeDictLookup(dict, ("c_minus".ToLower()));
            dD_minus = SafeDictLookup(dict, ("d_minus".ToLower()));
            // "Tc" becomes "tc". This is the last of the 107 lookups, and after it no field keeps
            // a value from before the call.
            dTc = SafeDictLookup(dict, ("Tc".ToLower()));
        }

        /// <summary>
        /// Writes one " name: value" line per coefficient in a fixed order. ReadEmbParamFile reads
        /// the lines by position, not by name, so both methods must keep the same order. Loaded is
        /// not written. Any exception is passed on, so the caller learns that the file was not
        /// written.
        /// </summary>
        public void WriteEmbParamFile(string strFileName)
        {
            // The try block only rethrows, so an exception from opening, formatting or writing
            // leaves this method as the same exception with its original stack trace.
            try
            {
                // The StreamWriter(string) constructor creates the file or truncates an existing
                // one, and writes UTF-8 text. An existing file is emptied as soon as the stream
                // opens, before any coefficient is written.
                StreamWriter w = new StreamWriter(strFileName);
                // The starting empty string is always replaced before the first WriteLine, so it
                // never reaches the file.
                string strToWrite = "";

                // Uses invariant culture and F16, which gives a dot decimal separator and 16
                // fractional digits. For example, 0.5 is written as " a1: 0.5000000000000000".
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1: {0:F16}", dA1);
                // WriteLine ends each line with Environment.NewLine. StreamReader.ReadLine in the
                // reader accepts line-feed, carriage-return or carriage-return plus line-feed
                // endings.
                w.WriteLine(strToWrite);


                // The _s values sit next to their base coefficients in the file, not in
                // declaration order. The reader expects exactly this interleaving.
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_s: {0:F16}", dA1_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a1: {0:F16}", dA1_a1);
                w.WriteLine(strToWrite);
                // Each line has the same shape, a space, the name, a colon, a space and the value.
                // For example, dA1_b1 = -0.25 is written as " a1_b1: -0.2500000000000000".
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b1: {0:F16}", dA1_b1);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a2: {0:F16}", dA1_a2);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b2: {0:F16}", dA1_b2);
                w.WriteLine(strToWrite);
                // The pair-2 _s values, a1_a2_s and a1_b2_s, follow a1_b2 directly, so they are
                // the 7th and 8th lines of the file.
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a2_s: {0:F16}", dA1_a2_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b2_s: {0:F16}", dA1_b2_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a3: {0:F16}", dA1_a3);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b3: {0:F16}", dA1_b3);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a4: {0:F16}", dA1_a4);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b4: {0:F16}", dA1_b4);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a5: {0:F16}", dA1_a5);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b5: {0:F16}", dA1_b5);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a6: {0:F16}", dA1_a6);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b6: {0:F16}", dA1_b6);
                w.WriteLine(strToWrite);
                // a1_a7 is written as the 17th line. The reader decides at exactly that line
                // whether any seventh-to-ninth order terms follow, by checking for the text "
                // a1_a7" at its start. A line inserted among the first 16 would move this check
                // onto the wrong line.
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a7: {0:F16}", dA1_a7);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b7: {0:F16}", dA1_b7);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a8: {0:F16}", dA1_a8);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b8: {0:F16}", dA1_b8);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_a9: {0:F16}", dA1_a9);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a1_b9: {0:F16}", dA1_b9);
                w.WriteLine(strToWrite);
 
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2: {0:F16}", dA2);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2_s: {0:F16}", dA2_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2_a3: {0:F16}", dA2_a3);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2_b3: {0:F16}", dA2_b3);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2_a5: {0:F16}", dA2_a5);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2_b5: {0:F16}", dA2_b5);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2_a7: {0:F16}", dA2_a7);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2_b7: {0:F16}", dA2_b7);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2_a9: {0:F16}", dA2_a9);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a2_b9: {0:F16}", dA2_b9);
                w.WriteLine(strToWrite);
 
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3: {0:F16}", dA3);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_s: {0:F16}", dA3_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a1: {0:F16}", dA3_a1);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b1: {0:F16}", dA3_b1);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a2: {0:F16}", dA3_a2);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b2: {0:F16}", dA3_b2);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a2_s: {0:F16}", dA3_a2_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b2_s: {0:F16}", dA3_b2_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a3: {0:F16}", dA3_a3);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b3: {0:F16}", dA3_b3);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a4: {0:F16}", dA3_a4);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b4: {0:F16}", dA3_b4);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a5: {0:F16}", dA3_a5);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b5: {0:F16}", dA3_b5);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a6: {0:F16}", dA3_a6);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b6: {0:F16}", dA3_b6);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a7: {0:F16}", dA3_a7);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b7: {0:F16}", dA3_b7);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a8: {0:F16}", dA3_a8);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b8: {0:F16}", dA3_b8);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_a9: {0:F16}", dA3_a9);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a3_b9: {0:F16}", dA3_b9);
                w.WriteLine(strToWrite);
 
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " ax: {0:F16}", dAx);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " ay: {0:F16}", dAy);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " ax_s: {0:F16}", dAx_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " ay_s: {0:F16}", dAy_s);
                w.WriteLine(strToWrite);
 
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " d1: {0:F16}", dD1);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " d2: {0:F16}", dD2);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " d2_s: {0:F16}", dD2_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " d2_a1: {0:F16}", dD2_a1);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " d2_b1: {0:F16}", dD2_b1);
                w.WriteLine(strToWrite);
 
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " x0: {0:F16}", dX0);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " y0: {0:F16}", dY0);
                w.WriteLine(strToWrite);

                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_AzC: {0:F16}", dAz_AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_AzS: {0:F16}", dAz_AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_AzC_s: {0:F16}", dAz_AzC_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_AzS_s: {0:F16}", dAz_AzS_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_2AzC: {0:F16}", dAz_2AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_2AzS: {0:F16}", dAz_2AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_3AzC: {0:F16}", dAz_3AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_3AzS: {0:F16}", dAz_3AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_4AzC: {0:F16}", dAz_4AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_4AzS: {0:F16}", dAz_4AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_5AzC: {0:F16}", dAz_5AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_5AzS: {0:F16}", dAz_5AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_6AzC: {0:F16}", dAz_6AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_6AzS: {0:F16}", dAz_6AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_7AzC: {0:F16}", dAz_7AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_7AzS: {0:F16}", dAz_7AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_8AzC: {0:F16}", dAz_8AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_8AzS: {0:F16}", dAz_8AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_9AzC: {0:F16}", dAz_9AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Az_9AzS: {0:F16}", dAz_9AzS);
                w.WriteLine(strToWrite);
 
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_2AzC: {0:F16}", dEl_2AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_2AzS: {0:F16}", dEl_2AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_2AzC_s: {0:F16}", dEl_2AzC_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_2AzS_s: {0:F16}", dEl_2AzS_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_4AzC: {0:F16}", dEl_4AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_4AzS: {0:F16}", dEl_4AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_6AzC: {0:F16}", dEl_6AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_6AzS: {0:F16}", dEl_6AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_8AzC: {0:F16}", dEl_8AzC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_8AzS: {0:F16}", dEl_8AzS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_ElS: {0:F16}", dEl_ElS);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_ElC: {0:F16}", dEl_ElC);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_ElS_s: {0:F16}", dEl_ElS_s);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " El_ElC_s: {0:F16}", dEl_ElC_s);
                w.WriteLine(strToWrite);
 
                // a_plus is written before b_plus, the reverse of the field order. The reader
                // follows the order written here.
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a_plus: {0:F16}", dA_plus);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " b_plus: {0:F16}", dB_plus);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " d_plus: {0:F16}", dD_plus);
                w.WriteLine(strToWrite);
                // The minus terms go a, b, c, d, which again differs from the b-first declaration
                // order. The reader assigns them in this order.
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " a_minus: {0:F16}", dA_minus);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " b_minus: {0:F16}", dB_minus);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " c_minus: {0:F16}", dC_minus);
                w.WriteLine(strToWrite);
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " d_minus: {0:F16}", dD_minus);
                w.WriteLine(strToWrite);
                // Tc is the 107th and last line. With one line per coefficient, a completed write
                // always produces exactly 107 lines.
                strToWrite = String.Format(System.Globalization.CultureInfo.InvariantCulture, " Tc: {0:F16}", dTc);
                w.WriteLine(strToWrite);
                // Close flushes the writer's buffer to the file and releases it. Until this call,
                // lines already passed to WriteLine may still be only in memory.
                w.Close();              
            }

            catch (System.Exception e)
            {
                // A bare throw rethrows the caught exception unchanged, so callers see the
                // original exception type and where it came from.
                throw;
            }
        }



        /// <summary>
        /// Reads the file line by line in the order WriteEmbParamFile uses, and ignores the name
        /// before the colon. If a line is missing or unparsable, the exception is passed on to the
        /// caller. Fields read before that point keep their new values, and the rest keep their
        /// old ones.
        /// </summary>
        public void ReadEmbParamFile(string strFileName)
        {
            // As in the writer, the catch only rethrows, so every failure reaches the caller
            // unchanged.
            try
            {
                // StreamReader(string) opens an existing file and detects a byte order mark. A
                // missing file throws FileNotFoundException here, before any field changes.
                StreamReader r = new StreamReader(strFileName);
                string strCurrLine = "";

                // For the line " a1: 0.5000000000000000", IndexOf(":") returns 3, Substring(4)
                // yields " 0.5000000000000000", and dA1 becomes 0.5.
                strCurrLine = r.ReadLine();
                // Parses only the text after the first colon. Double.Parse skips the leading space
                // that the writer puts after the colon.
                dA1 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                // The second line is taken as a1_s whatever its name says. If a file had a1_a1 in
                // second place, its value would go into dA1_s without any error.
                strCurrLine = r.ReadLine();
                dA1_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_a1 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                // A line with no colon, such as "a1_b1 0.5", makes IndexOf return -1, so
                // Substring(0) passes the whole line and Double.Parse throws FormatException on
                // the name.
                dA1_b1 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_a2 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_b2 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_a2_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_b2_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_a3 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_b3 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_a4 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_b4 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_a5 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_b5 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_a6 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA1_b6 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                // Sixteen lines have been consumed so far, so this ReadLine returns the 17th line.
                // That is " a1_a7: ..." in the longer layout and " a2: ..." in the shorter one.
                strCurrLine = r.ReadLine();
                // The seventh-to-ninth order terms are present only if this line begins with "
                // a1_a7", including the leading space the writer adds. This one check decides how
                // the whole rest of the file is read.
                bool bHigherOrders = strCurrLine.StartsWith(" a1_a7");
                if (bHigherOrders)
                {
                    // Testing the flag did not consume a line, so the 17th line already in
                    // strCurrLine is parsed here as dA1_a7.
                    dA1_a7 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);


                    strCurrLine = r.ReadLine();
                    dA1_b7 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA1_a8 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA1_b8 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA1_a9 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA1_b9 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);
                    // Reads ahead to the a2 line, so both branches reach the dA2 parse with that
                    // line already in strCurrLine.
                    strCurrLine = r.ReadLine();
                }
                else //should never have the format without A1_a8s
                {
                    // In the shorter layout this line is already the a2 line, so nothing is read
                    // here and the higher-order terms become 0.0.
                    dA1_a7 = dA1_b7 = dA1_a8 = dA1_b8 = dA1_a9 = dA1_b9 = 0.0;
                }
                // In the longer layout this parses the 23rd line and in the shorter one the 17th.
                // In either case it must be the a2 line.
                dA2 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA2_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA2_a3 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA2_b3 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA2_a5 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA2_b5 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);
                 
                // Uses the same flag as the a1 block. A file must contain either all the
                // seventh-to-ninth order terms or none of them.
                if (bHigherOrders)
                {
                    // In the longer layout a2_a7 is the 29th line. The shorter layout has no
                    // seventh or ninth order a2 lines, so a2_b5 is followed directly by a3.
                    strCurrLine = r.ReadLine();
                    dA2_a7 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA2_b7 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA2_a9 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA2_b9 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    // These pairs become 0.0 instead of keeping their old values. A short file
                    // that reads through to the end therefore replaces all 107 coefficients: 83
                    // from the file and 24 set to 0.0.
                    dA2_a7 = dA2_b7 = dA2_a9 = dA2_b9 = 0.0;
                }
                strCurrLine = r.ReadLine();
                dA3 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_a1 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_b1 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_a2 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_b2 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_a2_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_b2_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_a3 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_b3 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_a4 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_b4 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_a5 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_b5 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_a6 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA3_b6 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);
                // Six more lines, a3_a7 through a3_b9, are read only when the flag is set. Without
                // the flag the next line read is ax.
                if (bHigherOrders)
                {
                    strCurrLine = r.ReadLine();
                    dA3_a7 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA3_b7 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA3_a8 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA3_b8 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA3_a9 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dA3_b9 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                }
                else //should never have the format without A1_a8s
                {
                    dA3_a7 = dA3_b7 = dA3_a8 = dA3_b8 = dA3_a9 = dA3_b9 = 0.0;
                }

                strCurrLine = r.ReadLine();
                dAx = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAy = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAx_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAy_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dD1 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dD2 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dD2_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dD2_a1 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dD2_b1 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dX0 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dY0 = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                // The _s values of the unnumbered Az pair are read next, before pair 2, in the
                // place the writer puts them.
                strCurrLine = r.ReadLine();
                dAz_AzC_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_AzS_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_2AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_2AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_3AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_3AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_4AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_4AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_5AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_5AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_6AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dAz_6AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

              
                // The seventh-to-ninth order Az terms follow the same rule: they are read when the
                // flag is set and set to 0.0 otherwise.
                if (bHigherOrders)
                {
                    strCurrLine = r.ReadLine();
                    dAz_7AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dAz_7AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dAz_8AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dAz_8AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dAz_9AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dAz_9AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                }
                else
                {
                    // The six Az higher-order terms become 0.0. In the shorter layout the Az block
                    // has 14 lines instead of 20.
                    dAz_7AzC = dAz_7AzS = dAz_8AzC = dAz_8AzS = dAz_9AzC = dAz_9AzS = 0.0;
                }
                strCurrLine = r.ReadLine();
                dEl_2AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_2AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_2AzC_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_2AzS_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_4AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_4AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_6AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_6AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);


                // Of the El harmonics, only the 8 terms depend on the flag. The 2, 4 and 6 terms
                // are always read.
                if (bHigherOrders)
                {
                    strCurrLine = r.ReadLine();
                    dEl_8AzC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                    strCurrLine = r.ReadLine();
                    dEl_8AzS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    dEl_8AzC = dEl_8AzS = 0.0;
                }
                // El_ElS follows pair 8 in the longer layout and pair 6 in the shorter one.
                strCurrLine = r.ReadLine();
                dEl_ElS = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_ElC = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_ElS_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dEl_ElC_s = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                // Reads a_plus before b_plus, matching the write order, not the field order.
                dA_plus = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dB_plus = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dD_plus = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dA_minus = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dB_minus = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dC_minus = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                dD_minus = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                strCurrLine = r.ReadLine();
                // Tc is the last line read, the 107th or the 83rd, and any lines after it are
                // never read. If the file ends earlier, ReadLine returns null and the IndexOf call
                // throws NullReferenceException.
                dTc = Double.Parse(strCurrLine.Substring(strCurrLine.IndexOf(":") + 1), System.Globalization.CultureInfo.InvariantCulture);

                // Reaching Close means every coefficient has been replaced, either from the file
                // or with 0.0.
                r.Close();
            }

            catch (System.Exception e)
            {
                // The bare throw passes the parse or I/O exception on unchanged.
                throw;
            }
        }

        #endregion Construction

        #region Xml Serialize/Deserialize

        /// <summary>
        /// Writes a ClrTMapper element with one attribute per coefficient plus Version. The element
        /// is left open, so the caller must end it. "R" with invariant culture gives text that
        /// parses back to the same double.
        /// </summary>
        public void XmlSerialize(XmlWriter xw)
        {
            // The element name must stay "ClrTMapper", because XmlDeserialize rejects a start
            // element with any other name.
            xw.WriteStartElement("ClrTMapper");

            // Version comes from c_nVerNum, which is currently 1.
            xw.WriteAttributeString("Version", Version.ToString());

            // Invariant culture keeps a dot as the decimal separator whatever the thread culture
            // is, and "R" writes 0.1 as "0.1" and 2.5 as "2.5". Attribute names are the field
            // names with their leading d.
            xw.WriteAttributeString("dA1", dA1.ToString("R",System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_a1", dA1_a1.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b1", dA1_b1.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_a2", dA1_a2.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b2", dA1_b2.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_a3", dA1_a3.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b3", dA1_b3.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_a4", dA1_a4.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b4", dA1_b4.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_a5", dA1_a5.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b5", dA1_b5.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_a6", dA1_a6.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b6", dA1_b6.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            // The seventh-to-ninth order attributes are always written, even when they hold 0.0,
            // so an element from this method carries all 107 coefficient attributes.
            xw.WriteAttributeString("dA1_a7", dA1_a7.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b7", dA1_b7.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_a8", dA1_a8.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b8", dA1_b8.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_a9", dA1_a9.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b9", dA1_b9.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2", dA2.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2_a3", dA2_a3.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2_b3", dA2_b3.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2_a5", dA2_a5.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2_b5", dA2_b5.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2_a7", dA2_a7.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2_b7", dA2_b7.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2_a9", dA2_a9.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2_b9", dA2_b9.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3", dA3.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a1", dA3_a1.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b1", dA3_b1.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a2", dA3_a2.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b2", dA3_b2.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a3", dA3_a3.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b3", dA3_b3.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a4", dA3_a4.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b4", dA3_b4.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a5", dA3_a5.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b5", dA3_b5.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a6", dA3_a6.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b6", dA3_b6.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a7", dA3_a7.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b7", dA3_b7.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a8", dA3_a8.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b8", dA3_b8.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a9", dA3_a9.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b9", dA3_b9.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAx", dAx.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAy", dAy.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dD1", dD1.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dD2", dD2.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dD2_a1", dD2_a1.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dD2_b1", dD2_b1.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dX0", dX0.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dY0", dY0.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            // The Az attributes are written in declaration order, including the optional pairs 7
            // to 9.
            xw.WriteAttributeString("dAz_AzC", dAz_AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_AzS", dAz_AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_2AzC", dAz_2AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_2AzS", dAz_2AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_3AzC", dAz_3AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_3AzS", dAz_3AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_4AzC", dAz_4AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_4AzS", dAz_4AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_5AzC", dAz_5AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_5AzS", dAz_5AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_6AzC", dAz_6AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_6AzS", dAz_6AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_7AzC", dAz_7AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_7AzS", dAz_7AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_8AzC", dAz_8AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_8AzS", dAz_8AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_9AzC", dAz_9AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_9AzS", dAz_9AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_2AzC", dEl_2AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_2AzS", dEl_2AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_4AzC", dEl_4AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_4AzS", dEl_4AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_6AzC", dEl_6AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_6AzS", dEl_6AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_8AzC", dEl_8AzC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_8AzS", dEl_8AzS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_ElS", dEl_ElS.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            // dB_plus is written before dA_plus here, unlike the text file. XmlDeserialize finds
            // each attribute by name, so attribute order has no effect on loading.
            xw.WriteAttributeString("dB_plus", dB_plus.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA_plus", dA_plus.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dD_plus", dD_plus.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dB_minus", dB_minus.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA_minus", dA_minus.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dC_minus", dC_minus.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dD_minus", dD_minus.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dTc", dTc.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            // The _s attributes come last, in declaration order, instead of beside their base
            // values as in the text file.
            xw.WriteAttributeString("dAy_s", dAy_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAx_s", dAx_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dD2_s", dD2_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_AzC_s", dAz_AzC_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dAz_AzS_s", dAz_AzS_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_ElC_s", dEl_ElC_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_ElS_s", dEl_ElS_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_ElC", dEl_ElC.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_b2_s", dA3_b2_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_a2_s", dA3_a2_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_2AzC_s", dEl_2AzC_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dEl_2AzS_s", dEl_2AzS_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA3_s", dA3_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA2_s", dA2_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_b2_s", dA1_b2_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("dA1_a2_s", dA1_a2_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            // Loaded is not written, so loading this element back leaves the target object's
            // Loaded value as it was.
            xw.WriteAttributeString("dA1_s", dA1_s.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Moves the reader to a coefficient attribute that must be present; a missing one throws,
        /// so no field takes the value of the attribute read before it.
        /// </summary>
        private static void MoveToRequiredAttribute(XmlReader xr, string strName)
        {
            // XmlReader.MoveToAttribute returns false and leaves the reader where it was when no
            // attribute has that name. The name must match exactly, including case.
            if (!xr.MoveToAttribute(strName))
            {
                // This uses the same exception type and message as the element check in
                // XmlDeserialize.
                throw new System.Exception("Invalid XML Encountered in ClrTMapper");
            }
        }

        /// <summary>
        /// The reader must be positioned on the ClrTMapper start element. Any other node throws
        /// before any field changes.
        /// A missing coefficient attribute, other than the optional seventh-to-ninth order terms,
        /// throws too.
        /// </summary>
        public void XmlDeserialize(XmlReader xr)
        {
            #region Validity Check

            // XmlReader.Name is the qualified name, so a prefixed element such as x:ClrTMapper
            // fails this check, as does a name in different case, an end tag or a text node.
            if ((xr.NodeType != XmlNodeType.Element) || (xr.Name != "ClrTMapper"))
            {
                throw new System.Exception("Invalid XML Encountered in ClrTMapper");
            }

            #endregion Validity Check

            // The version is parsed, so a missing or non-numeric Version attribute throws here.
            // Its value does not change how the rest of the element is read.
            xr.MoveToAttribute("Version");
            int nVer = Int32.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture);

            // Each field is set as soon as its attribute is read. If a required attribute such as
            // dA3 is missing, dA1 through dA2_b9 already hold new values and dA3 onward keep their
            // old ones.
            MoveToRequiredAttribute(xr, "dA1");
            dA1 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_a1");
            dA1_a1 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_b1");
            dA1_b1 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_a2");
            dA1_a2 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_b2");
            dA1_b2 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_a3");
            dA1_a3 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_b3");
            dA1_b3 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_a4");
            dA1_a4 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_b4");
            dA1_b4 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_a5");
            dA1_a5 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_b5");
            dA1_b5 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_a6");
            dA1_a6 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_b6");
            dA1_b6 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            // The seventh-to-ninth order attributes are optional and become 0.0 when absent. This
            // lets elements without these terms still load.
            dA1_a7 = xr.MoveToAttribute("dA1_a7") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA1_b7 = xr.MoveToAttribute("dA1_b7") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA1_a8 = xr.MoveToAttribute("dA1_a8") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA1_b8 = xr.MoveToAttribute("dA1_b8") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA1_a9 = xr.MoveToAttribute("dA1_a9") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA1_b9 = xr.MoveToAttribute("dA1_b9") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;


            // dA2 and its pairs 3 and 5 are required. Only the 7 and 9 pairs after them may be
            // absent, which matches the odd-only dA2 fields.
            MoveToRequiredAttribute(xr, "dA2");
            dA2 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA2_a3");
            dA2_a3 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA2_b3");
            dA2_b3 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA2_a5");
            dA2_a5 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA2_b5");
            dA2_b5 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            dA2_a7 = xr.MoveToAttribute("dA2_a7") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA2_b7 = xr.MoveToAttribute("dA2_b7") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA2_a9 = xr.MoveToAttribute("dA2_a9") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA2_b9 = xr.MoveToAttribute("dA2_b9") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            // The dA3 block uses the dA1 pattern: pairs 1 to 6 are required and pairs 7 to 9 are
            // optional.
            MoveToRequiredAttribute(xr, "dA3");
            dA3 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_a1");
            dA3_a1 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_b1");
            dA3_b1 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_a2");
            dA3_a2 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_b2");
            dA3_b2= Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_a3");
            dA3_a3 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_b3");
            dA3_b3 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_a4");
            dA3_a4 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_b4");
            dA3_b4 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_a5");
            dA3_a5 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_b5");
            dA3_b5 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_a6");
            dA3_a6 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_b6");
            dA3_b6 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            dA3_a7 = xr.MoveToAttribute("dA3_a7") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA3_b7 = xr.MoveToAttribute("dA3_b7") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA3_a8 = xr.MoveToAttribute("dA3_a8") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA3_b8 = xr.MoveToAttribute("dA3_b8") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA3_a9 = xr.MoveToAttribute("dA3_a9") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dA3_b9 = xr.MoveToAttribute("dA3_b9") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;


            // These eight values are required in the same way as the text reader requires them.
            MoveToRequiredAttribute(xr, "dAx");
            dAx = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAy");
            dAy = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dD1");
            dD1 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dD2");
            dD2 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dD2_a1");
            dD2_a1 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dD2_b1");
            dD2_b1 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dX0");
            dX0 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dY0");
            dY0 = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            // The unnumbered Az pair and pairs 2 to 6 are required. Pairs 7 to 9 follow as
            // optional lookups.
            MoveToRequiredAttribute(xr, "dAz_AzC");
            dAz_AzC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_AzS");
            dAz_AzS = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_2AzC");
            dAz_2AzC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_2AzS");
            dAz_2AzS = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_3AzC");
            dAz_3AzC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_3AzS");
            dAz_3AzS = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_4AzC");
            dAz_4AzC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_4AzS");
            dAz_4AzS = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_5AzC");
            dAz_5AzC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_5AzS");
            dAz_5AzS = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_6AzC");
            dAz_6AzC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_6AzS");
            dAz_6AzS = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            dAz_7AzC = xr.MoveToAttribute("dAz_7AzC") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dAz_7AzS = xr.MoveToAttribute("dAz_7AzS") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dAz_8AzC = xr.MoveToAttribute("dAz_8AzC") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dAz_8AzS = xr.MoveToAttribute("dAz_8AzS") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dAz_9AzC = xr.MoveToAttribute("dAz_9AzC") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dAz_9AzS = xr.MoveToAttribute("dAz_9AzS") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;


            MoveToRequiredAttribute(xr, "dEl_2AzC");
            dEl_2AzC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_2AzS");
            dEl_2AzS = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_4AzC");
            dEl_4AzC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_4AzS");
            dEl_4AzS = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_6AzC");
            dEl_6AzC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_6AzS");
            dEl_6AzS = Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture);

            // Only El pair 8 is optional, so an element that lacks pair 4 or 6 throws while one
            // that lacks pair 8 loads with 0.0 for it.
            dEl_8AzC = xr.MoveToAttribute("dEl_8AzC") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            dEl_8AzS = xr.MoveToAttribute("dEl_8AzS") ? Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0;

            MoveToRequiredAttribute(xr, "dEl_ElS");
            dEl_ElS = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            // The sign attributes are looked up b before a, in declaration order. Because
            // attributes are found by name, this can differ from the text reader's a-before-b
            // order.
            MoveToRequiredAttribute(xr, "dB_plus");
            dB_plus = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA_plus");
            dA_plus = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);
            MoveToRequiredAttribute(xr, "dD_plus");
            dD_plus = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dB_minus");
            dB_minus = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA_minus");
            dA_minus = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dC_minus");
            dC_minus = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dD_minus");
            dD_minus = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dTc");
            dTc = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            // Every _s attribute is required. An element that lacks one of them, such as dAx_s,
            // throws even when every other coefficient is present.
            MoveToRequiredAttribute(xr, "dAy_s");
            dAy_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAx_s");
            dAx_s = Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dD2_s");
            dD2_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_AzC_s");
            dAz_AzC_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dAz_AzS_s");
            dAz_AzS_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_ElC_s");
            dEl_ElC_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_ElS_s");
            dEl_ElS_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_ElC");
            dEl_ElC = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_b2_s");
            dA3_b2_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_a2_s");
            dA3_a2_s = Double.Parse(xr.Value, System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_2AzC_s");
            dEl_2AzC_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dEl_2AzS_s");
            dEl_2AzS_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA3_s");
            dA3_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA2_s");
            dA2_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_b2_s");
            dA1_b2_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            MoveToRequiredAttribute(xr, "dA1_a2_s");
            dA1_a2_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);

            // dA1_s is the last attribute read. After it the reader is still on an attribute node,
            // and the call below moves it on.
            MoveToRequiredAttribute(xr, "dA1_s");
            dA1_s = Double.Parse(xr.Value,System.Globalization.CultureInfo.InvariantCulture);
            // Moves the reader past the attributes to the next node, so the caller can continue
            // from there.
            xr.Read();
        }
        #endregion //Xml Serialize/Deserialize

        /// <summary>
        /// Format version written into the XML element.
        /// </summary>
        public int Version
        {
            get
            {
                // The getter returns a compile-time constant, so every instance reports the same
                // version.
                return c_nVerNum;
            }
        }
        /// <summary>
        /// Returns 0.0 for a missing key, so an absent coefficient acts as zero. A null dict
        /// throws.
        /// </summary>
        private double SafeDictLookup(Dictionary<string, double> dict,string strKey)
        {
            // ContainsKey followed by the indexer looks the key up twice. A key that is present
            // with the value double.NaN returns NaN, which Valid later reports.
            if (dict.ContainsKey(strKey))
                 return dict[strKey];
            // A missing key and a key mapped to 0.0 give the same result, so a caller cannot tell
            // them apart afterwards.
            return 0.0;
        }
    }
}
