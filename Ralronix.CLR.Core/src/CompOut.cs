/*
 * Holds a flat set of double and int result fields, zeroes them on demand, and moves them to and
 * from XML. XmlSerialize writes one ClrCompOut element carrying a Version attribute and one
 * attribute per field, named exactly as the field; XmlDeserialize expects the reader on that
 * element, looks each attribute up by the same name and parses it back with the invariant culture.
 * Doubles are written in round-trip form, so a value written and read back is the same. A field
 * added to the class has to be added to all three methods, or it is not reset, not written, or not
 * read back.
 */
using System;

using v4 = System.Collections.Specialized;
using v5 = System.Collections;

using vC1 = System.Xml;
using vC2 = System.Globalization;


namespace Ralronix.CLR.Core
{
    /// <summary>
    /// Data carrier with public mutable fields and no constructor; a new instance starts with every
    /// field at 0 or 0.0 by C# default, the same state Reset produces, so Reset matters only when
    /// an instance is reused.
    /// </summary>
    public class CompOut
    {

        /// <summary>
        /// Surfaces through the Version property and is the value written into the Version
        /// attribute; being a const, each instance reports the same number.
        /// </summary>
        private const int c_nVerNum = 1;  //Serialization version number

        /// <summary>
        /// The m_dStd and m_dD fields are doubles; each becomes an attribute formatted with the
        /// round-trip specifier, so negatives and exponent forms survive a write and read
        /// unchanged.
        /// </summary>
        public double m_dStdR_fb;
        public double m_dStdAz_fb;
        public double m_dStdEl_fb;
        public double m_dStdRFBB_fb;
        public double m_dStdAzFBB_fb;
        public double m_dStdElFBB_fb;
        public double m_dStdOutside;
        public double m_dStdExtraOutside;
        public double m_dStdInside_f;
        public double m_dStdInside_b;
        public double m_dStdInside_f_out;
        public double m_dStdInside_b_out;
        public double m_dStdx0y0;
        public double m_dStdaxay;
        public double m_dStdFBBIB;
        public double m_dStd2;
        public double m_dStd_cm;

        public double m_dDd2_model;
        public double m_dDx0y0_model;
        public double m_dDaxay_model;

        public double m_dDd2;
        public double m_dDx0y0;
        public double m_dDaxay;
        public double m_dDcm;
        /// <summary>
        /// The m_n fields are ints; they are written with the invariant culture and no format
        /// string, which already gives an exact decimal form such as -12.
        /// </summary>
        public int m_n1_d2;
        public int m_n2_d2;
        public int m_n1_x0y0;
        public int m_n2_x0y0;
        public int m_n1_axay;
        public int m_n2_axay;
        public int m_n1_cm;
        public int m_n2_cm;
        public int m_n_f; //Begin Inside face
        public int m_n_b; //End Inside face
        public int m_n_f_out; //Begin Inside face
        public int m_n_b_out; //End Inside face
        public int m_nConf;
        public int m_nEndOnView;

        /// <summary>
        /// Sets every field listed above back to zero, matching a freshly constructed instance;
        /// Version is a constant and is unaffected.
        /// </summary>
        public void Reset()
        {
            //initialize all params

            m_dStdR_fb = 0.0;
            m_dStdAz_fb = 0.0;
            m_dStdEl_fb = 0.0;
            m_dStdRFBB_fb = 0.0;
            m_dStdAzFBB_fb = 0.0;
            m_dStdElFBB_fb = 0.0;
            m_dStdOutside = 0.0;
            m_dStdExtraOutside = 0.0;
            m_dStdInside_f = 0.0;
            m_dStdInside_b = 0.0;
            m_dStdInside_f_out = 0.0;
            m_dStdInside_b_out = 0.0;
            m_dStdx0y0 = 0.0;
            m_dStdaxay = 0.0;
            m_dStdFBBIB = 0.0;
            m_dStd2 = 0.0;
            m_dStd_cm = 0.0;

            m_dDd2_model = 0.0;
            m_dDx0y0_model = 0.0;
            m_dDaxay_model = 0.0;


            m_dDd2 = 0.0;
            m_dDx0y0 = 0.0;
            m_dDaxay = 0.0;
            m_dDcm = 0.0;
            m_n1_d2 = 0;
            m_n2_d2 = 0;
            m_n1_x0y0 = 0;
            m_n2_x0y0 = 0;
            m_n1_axay = 0;
            m_n2_axay = 0;
            m_n1_cm = 0;
            m_n2_cm = 0;
            m_n_f = 0;
            m_n_b = 0;
            m_n_f_out = 0;
            m_n_b_out = 0;
            m_nConf = 0;
            m_nEndOnView = 0;
        }

        /// <summary>
        /// Appends a single ClrCompOut element at the writer's current position and closes it; it
        /// writes no XML declaration and does not flush, so the caller owns the writer, its
        /// enclosing document and its disposal.
        /// </summary>
        public void XmlSerialize(vC1.XmlWriter xw)
        {
            // The element name must match the name XmlDeserialize checks, or the written data
            // cannot be read back.
            xw.WriteStartElement("ClrCompOut");
            // Takes the number from the Version property, that is c_nVerNum; XmlDeserialize parses
            // this attribute first.
            xw.WriteAttributeString("Version", Version.ToString());
            // The R specifier writes enough digits to restore the exact double, and the invariant
            // culture fixes the decimal point, so 0.1 is written as 0.1 on every machine, never as
            // 0,1 under a culture that uses commas.
            xw.WriteAttributeString("m_dStdR_fb", m_dStdR_fb.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdAz_fb", m_dStdAz_fb.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdEl_fb", m_dStdEl_fb.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdRFBB_fb", m_dStdRFBB_fb.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdAzFBB_fb", m_dStdAzFBB_fb.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdElFBB_fb", m_dStdElFBB_fb.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdOutside", m_dStdOutside.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdExtraOutside", m_dStdExtraOutside.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdInside_f", m_dStdInside_f.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdInside_b", m_dStdInside_b.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdInside_f_out", m_dStdInside_f_out.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdInside_b_out", m_dStdInside_b_out.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdx0y0", m_dStdx0y0.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdaxay", m_dStdaxay.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStdFBBIB", m_dStdFBBIB.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStd2", m_dStd2.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dStd_cm", m_dStd_cm.ToString("R", vC2.CultureInfo.InvariantCulture));

            xw.WriteAttributeString("m_dDd2_model", m_dDd2_model.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dDx0y0_model", m_dDx0y0_model.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dDaxay_model", m_dDaxay_model.ToString("R", vC2.CultureInfo.InvariantCulture));

            xw.WriteAttributeString("m_dDd2", m_dDd2.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dDx0y0", m_dDx0y0.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dDaxay", m_dDaxay.ToString("R", vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_dDcm", m_dDcm.ToString("R", vC2.CultureInfo.InvariantCulture));
            // Integers need no round-trip specifier; the invariant culture keeps the text in the
            // form int.Parse in XmlDeserialize reads with the same culture.
            xw.WriteAttributeString("m_n1_d2", m_n1_d2.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n2_d2", m_n2_d2.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n1_x0y0", m_n1_x0y0.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n2_x0y0", m_n2_x0y0.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n1_axay", m_n1_axay.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n2_axay", m_n2_axay.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n1_cm", m_n1_cm.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n2_cm", m_n2_cm.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n_f", m_n_f.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n_b", m_n_b.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n_f_out", m_n_f_out.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_n_b_out", m_n_b_out.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_nConf", m_nConf.ToString(vC2.CultureInfo.InvariantCulture));
            xw.WriteAttributeString("m_nEndOnView", m_nEndOnView.ToString(vC2.CultureInfo.InvariantCulture));
            // With no child content written, XmlWriter closes the element with a self-closing tag,
            // so the element carries attributes only.
            xw.WriteEndElement();
        }

        /// <summary>
        /// Precondition: xr sits on the start tag of a ClrCompOut element. Fields are overwritten
        /// in place in the order below, so a parse failure partway leaves the fields before it
        /// already updated.
        /// </summary>
        public void XmlDeserialize(vC1.XmlReader xr)
        {
            // Both tests are needed: a reader on whitespace, a comment or an end tag has a
            // different NodeType, and another element has a different Name; either case throws
            // before any field is touched.
            if (xr.NodeType != vC1.XmlNodeType.Element || xr.Name != "ClrCompOut")
            {
                throw new Exception("Invalid XML Encountered in ClrCompOut");
            }

            // MoveToAttribute finds attributes by name, so their order inside the element does not
            // matter; the reader stays among the element's attributes until the final Read.
            xr.MoveToAttribute("Version");
            // A non-integer Version text throws here, before any field is assigned.
            int nVerNum = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);

            xr.MoveToAttribute("m_dStdR_fb");
            // Inverse of the R formatting in XmlSerialize; with the same invariant culture the
            // value read equals the value written.
            m_dStdR_fb = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdAz_fb");
            m_dStdAz_fb = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdEl_fb");
            m_dStdEl_fb = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdRFBB_fb");
            m_dStdRFBB_fb = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdAzFBB_fb");
            m_dStdAzFBB_fb = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdElFBB_fb");
            m_dStdElFBB_fb = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdOutside");
            m_dStdOutside = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdExtraOutside");
            m_dStdExtraOutside = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdInside_f");
            m_dStdInside_f = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdInside_b");
            m_dStdInside_b = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdInside_f_out");
            m_dStdInside_f_out = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdInside_b_out");
            m_dStdInside_b_out = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdx0y0");
            m_dStdx0y0 = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdaxay");
            m_dStdaxay = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStdFBBIB");
            m_dStdFBBIB = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStd2");
            m_dStd2 = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dStd_cm");
            m_dStd_cm = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);

            xr.MoveToAttribute("m_dDd2_model");
            m_dDd2_model = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dDx0y0_model");
            m_dDx0y0_model = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dDaxay_model");
            m_dDaxay_model = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);

            xr.MoveToAttribute("m_dDd2");
            m_dDd2 = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dDx0y0");
            m_dDx0y0 = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dDaxay");
            m_dDaxay = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_dDcm");
            m_dDcm = double.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n1_d2");
            // int.Parse throws on a value outside the int range as well as on text that is not a
            // whole number.
            m_n1_d2 = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n2_d2");
            m_n2_d2 = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n1_x0y0");
            m_n1_x0y0 = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n2_x0y0");
            m_n2_x0y0 = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n1_axay");
            m_n1_axay = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n2_axay");
            m_n2_axay = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n1_cm");
            m_n1_cm = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n2_cm");
            m_n2_cm = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n_f");
            m_n_f = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n_b");
            m_n_b = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n_f_out");
            m_n_f_out = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_n_b_out");
            m_n_b_out = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_nConf");
            m_nConf = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            xr.MoveToAttribute("m_nEndOnView");
            m_nEndOnView = int.Parse(xr.Value, vC2.CultureInfo.InvariantCulture);
            // Moves the reader off the last attribute to the node after this element's start tag;
            // for an element written by XmlSerialize, which has no content, that is the node
            // following the whole element, so a caller reading siblings continues from there.
            xr.Read();
        }

        /// <summary>
        /// Read-only and backed by c_nVerNum, so an instance filled by XmlDeserialize still reports
        /// that constant rather than the number stored in the Version attribute.
        /// </summary>
        public int Version
        {
            get
            {
                return c_nVerNum;
            }

        }

    }

}
