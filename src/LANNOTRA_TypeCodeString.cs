/*
 * Maps a one-byte input type code to a readable range description. The constructor fills a private
 * dictionary once with every known code. The byte indexer then reads from it and returns "N/A" for
 * any code not listed, so an unknown value never throws.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WF2KUtility
{
    public class LANNOTRA_TypeCodeString
    {
        /// <summary>
        /// The table is keyed by the raw code byte. The codes are not contiguous, leaving gaps at
        /// 0x1D-0x1F, 0x36-0x4F and above 0x56, and all of these resolve to "N/A".
        /// </summary>
        private Dictionary<byte, string> TypeCodeTable;

        public LANNOTRA_TypeCodeString()
        {
            // Dictionary.Add throws on a duplicate key, so each code below may appear only once.
            // The same text can repeat under different codes, as "-20 ~ +20 mA" does at 0x06 and
            // 0x0D.
            TypeCodeTable = new Dictionary<byte, string>();

            // AI modules --> voltage, current, thermo-couple and RTD
            TypeCodeTable.Add(0x00, "-15 ~ +15 mV");      // code 0 
	        TypeCodeTable.Add(0x01, "-50 ~ +50 mV");      // code 1 
	        TypeCodeTable.Add(0x02, "-100 ~ +100 mV");    // code 2 
	        TypeCodeTable.Add(0x03, "-500 ~ +500 mV");    // code 3 
	        TypeCodeTable.Add(0x04, "-1 ~ +1 V");         // code 4 
	        TypeCodeTable.Add(0x05, "-2.5 ~ +2.5 V");     // code 5 
	        TypeCodeTable.Add(0x06, "-20 ~ +20 mA");      // code 6 
	        TypeCodeTable.Add(0x07, "+4 ~ +20 mA");       // code 7 
	        TypeCodeTable.Add(0x08, "-10 ~ +10 V");       // code 8 
	        TypeCodeTable.Add(0x09, "-5 ~ +5 V");         // code 9 
	        TypeCodeTable.Add(0x0A, "-1 ~ +1 V");         // code 10 
	        TypeCodeTable.Add(0x0B, "-500 ~ +500 mV");    // code 11 
	        TypeCodeTable.Add(0x0C, "-150 ~ +150 mV");    // code 12 
	        TypeCodeTable.Add(0x0D, "-20 ~ +20 mA");      // code 13
	        TypeCodeTable.Add(0x0E, "J-Type -210 ~ +1200 °C");		   // code 14
	        TypeCodeTable.Add(0x0F, "K-Type -270 ~ +1372 °C");         // code 15
	        TypeCodeTable.Add(0x10, "T-Type -270 ~ +400 °C");          // code 16
	        TypeCodeTable.Add(0x11, "E-Type -270 ~ +1000 °C");         // code 17
	        TypeCodeTable.Add(0x12, "R-Type -50 ~ +1765 °C");          // code 18
	        TypeCodeTable.Add(0x13, "S-Type -50 ~ +1765 °C");          // code 19
	        TypeCodeTable.Add(0x14, "B-Type 0 ~ +1820 °C");            // code 20
	        TypeCodeTable.Add(0x15, "N-Type -270 ~ +1300 °C");         // code 21
	        TypeCodeTable.Add(0x16, "C-Type 0 ~ +2320 °C");            // code 22
	        TypeCodeTable.Add(0x17, "L-Type -200 ~ +800 °C");          // code 23
	        TypeCodeTable.Add(0x18, "M-Type -200 ~ +100 °C");          // code 24        
	        TypeCodeTable.Add(0x19, "L-Type (DIN43710) -200 ~ +900 °C");// code 25
	        TypeCodeTable.Add(0x1A, "0 ~ +20 mA");        // code 26
            TypeCodeTable.Add(0x1B, "-150 ~ +150 V");     // code 27
            TypeCodeTable.Add(0x1C, "-50 ~ +50 V");       // code 28
	        // RTD codes start at 0x20, and each label gives the sensor, its coefficient in
	        // parentheses and the temperature range.
	        TypeCodeTable.Add(0x20, "PT100(.00385) -100 ~ +100 °C");   // code 32
	        TypeCodeTable.Add(0x21, "PT100(.00385) 0 ~ +100 °C");      // code 33
	        TypeCodeTable.Add(0x22, "PT100(.00385) 0 ~ +200 °C");      // code 34
	        TypeCodeTable.Add(0x23, "PT100(.00385) 0 ~ +600 °C");      // code 35
	        TypeCodeTable.Add(0x24, "PT100(.00392) -100 ~ +100 °C");   // code 36
	        TypeCodeTable.Add(0x25, "PT100(.00392) 0 ~ +100 °C");      // code 37
	        TypeCodeTable.Add(0x26, "PT100(.00392) 0 ~ +200 °C");      // code 38
	        TypeCodeTable.Add(0x27, "PT100(.00392) 0 ~ +600 °C");      // code 39
	        TypeCodeTable.Add(0x28, "Ni120 -80 ~ +100 °C");            // code 40
	        TypeCodeTable.Add(0x29, "Ni120 0 ~ +100 °C");              // code 41
	        TypeCodeTable.Add(0x2A, "PT1000(.00385) -200 ~ +600 °C");  // code 42
	        TypeCodeTable.Add(0x2B, "Cu100(.00421) -20 ~ +150 °C");    // code 43
	        TypeCodeTable.Add(0x2C, "Cu100(.00427) 0 ~ +200 °C");      // code 44
	        TypeCodeTable.Add(0x2D, "Cu1000(.00421) -20 ~ +150 °C");   // code 45
	        TypeCodeTable.Add(0x2E, "PT100(.00385) -200 ~ +200 °C");   // code 46
	        TypeCodeTable.Add(0x2F, "PT100(.00392) -200 ~ +200 °C");   // code 47
            // This is a further block of current and voltage ranges at 0x30-0x35. Several texts
            // repeat earlier codes, so a description alone does not identify its code.
            TypeCodeTable.Add(0x30, "0 ~ +20 mA");        // code 48
            TypeCodeTable.Add(0x31, "+4 ~ +20 mA");       // code 49
            TypeCodeTable.Add(0x32, "0 ~ +10 V");         // code 50
            TypeCodeTable.Add(0x33, "-10 ~ +10 V");       // code 51
            TypeCodeTable.Add(0x34, "0 ~ +5 V");          // code 52
            TypeCodeTable.Add(0x35, "-5 ~ +5 V");         // code 53

            // CNT and LET modules --> counter/LenDeTect, frequency, PWM, encoder, up/down, pulse/direction, and phase

            TypeCodeTable.Add(0x50, "Up");                          // code 80
            TypeCodeTable.Add(0x51, "Frequency");                   // code 81
            TypeCodeTable.Add(0x52, "Counter with battery backup");   // code 82
            TypeCodeTable.Add(0x53, "Encoder");                     // code 83
            TypeCodeTable.Add(0x54, "Up/down");                     // code 84
            TypeCodeTable.Add(0x55, "Pulse/direction");             // code 85
            TypeCodeTable.Add(0x56, "AB phase");                    // code 86

        }

        /// <summary>
        /// The indexer is read-only. For example, this[0x0F] gives "K-Type -270 ~ +1372 °C", while
        /// this[0x1D] falls in a gap and gives "N/A".
        /// </summary>
        public string this[byte byTypeCodeIdx]
        {
            get
            {
                // Checking ContainsKey first avoids the KeyNotFoundException that the dictionary
                // indexer throws for a missing key.
                if (TypeCodeTable.ContainsKey(byTypeCodeIdx))
                {
                    return TypeCodeTable[byTypeCodeIdx];
                }
                else
                {
                    return "N/A";
                }
            }
        }
    }
}
