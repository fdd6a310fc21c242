/*
 * Reads and sets the system clock through XML attributes named time and date. getConfig writes the
 * current time or date into a node that has exactly one such attribute. setConfig parses every
 * attribute it is given and passes the numbers to SystemTime. Both run when the owning product
 * routes a node whose name equals this feature's name.
 */
using System;
using System.Xml;
using Pelledor.CSharpCommon;

namespace ElteDor.Infrastructure.CSharpProductFeatures
{
    public class FeatureRTC: Feature
    {
        public FeatureRTC(string name, Product product)
            : base(name, product)
        {
        }

        /// <summary>
        /// Takes day, month, year in the same order that setConfig splits from a "/"-separated
        /// value and that GetCurrentDate writes.
        /// </summary>
        void SetDate(int monthDay, int month, int year)
        {
            SystemTime.SetDate(monthDay, month, year);
        }

        void SetTime(int hour, int minutes, int seconds)
        {
            SystemTime.SetTime(hour, minutes, seconds);
        }

        public string GetCurrentDate()
        {
            // With the invariant culture the separator is always "/" whatever the machine culture
            // is, with two-digit day and month first and a four-digit year, so the output can be
            // fed straight back to setConfig.
            return DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        public string GetCurrentTime()
        {
            // HH gives a 24-hour clock, so this output parses back through setConfig's ":" split
            // into three integers.
            return DateTime.Now.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        public override void getConfig(XmlNode xmlNode)
        {
            // A node with no attributes or with several is left unchanged, so a request must name
            // exactly one of time or date.
            if (xmlNode.Attributes.Count != 1)
                return;

            XmlAttribute attribute = xmlNode.Attributes[0];

            try
            {
                // Enum.Parse is case-sensitive. An attribute name that is not an AttType member
                // throws, the catch below takes it, and the node stays as it was.
                switch ((AttType)Enum.Parse(typeof(AttType), attribute.Name))
                {
                    case AttType.time:
                        {
                            // The value is written into the request node itself, so the caller
                            // sends back the same node with the answer filled in.
                            attribute.Value = GetCurrentTime();
                            break;
                        }
                    case AttType.date:
                        {
                            attribute.Value = GetCurrentDate();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                String msg = ex.Message;
            }
        }

        public override void setConfig(XmlNode xmlNode)
        {
            // Unlike getConfig, every attribute is handled. An exception on one attribute skips
            // only that attribute, so time and date can be set in one node.
            foreach (XmlAttribute attribute in xmlNode.Attributes)
                try
                {
                    switch ((AttType)Enum.Parse(typeof(AttType), attribute.Name))
                    {
                        case AttType.time:
                            {
                                int hour, minutes, seconds;
                                // For "14:30:05" the parts are 14, 30 and 5, giving SetTime(14,
                                // 30, 5). "14:30" yields two parts and nothing is set. The ranges
                                // are not checked here and go to SystemTime unchanged.
                                string[] times = attribute.Value.Split(new char[] { ':' });
                                if (times.Length == 3)
                                {
                                    if (Int32.TryParse(times[0], out hour) &&
                                        Int32.TryParse(times[1], out minutes) &&
                                        Int32.TryParse(times[2], out seconds))
                                        SetTime(hour, minutes, seconds);
                                }
                                break;
                            }
                        case AttType.date:
                            {
                                int monthDay, month, year;
                                // A date must split on "/" into exactly three integers in day,
                                // month, year order. A value with any non-numeric part is ignored
                                // without an error.
                                string[] dates = attribute.Value.Split(new char[] { '/' });
                                if (dates.Length == 3)
                                {
                                    if (Int32.TryParse(dates[0], out monthDay) &&
                                        Int32.TryParse(dates[1], out month) &&
                                        Int32.TryParse(dates[2], out year))
                                        SetDate(monthDay, month, year);
                                }
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    String msg = ex.Message;
                    continue;
                }
        }
    }
}
