/*
 * Provides a table of 29 coefficients, selected only by array position, and a helper that reads a
 * signed 16-bit integer from a byte array.
 */
using System;

namespace WF2KUtility
{
     public class PublicFun
    {
        /// <summary>
        /// Each nonzero entry is a span divided by 2^16-1 or 2^16, as its trailing note shows. For
        /// example, 20/65535 = 0.000305185 and 10000/65535 = 0.1525925.
        /// </summary>
        public double[] ADC_ENG_FORMAT_COEF = 
        {
      0.0045777764,
      0.0152592547,//3 % unused
      0.0305185094,//4 % unused
      0.1525925473,//Standard Current (mA)      
      0.000305185, //3 % mV                  20.0/(2^16-1)    standard voltage 
      0.0007629627,//4 % unused             50/(2^16)
      0.0061037018,//1 % unused             400/(2^16)
      0.0024414435,//2 % unused             160/(2^16)
      0.0030518509,//                       200/(2^16)
      0.0015259254,//                       100/(2^16)
      0.000305185, // 10 V                   20/(2^16)
      0.1525925,   // 20 mA
      0.0457777,   // 30 mA                  3000/(2^16-1)
      0.0061037018,// 40 unused              400/(2^16)
      0.3662221137,// 50 V                   24000/(2^16-1)
      0.41871395,  // 51 current             27450/(2^16-1)
      0.1220740379,//51 voltage              8000/(2^16-1)
      0.3051850947,//52 voltage              20000/(2^16-1)
      0.5386516922,//53 voltage              35307/(2^16-1)
      0.5386516922,//59 voltage              35307/(2^16-1)
      0.5554368724,//59 current              36405/(2^16-1)
      0.3967406231,//                        26000/(2^16-1)
      0.7080294198,//                        46415/(2^16-1)
      0,           //14
      0,           //unused
      0,           //unused
      0.0030518509,//3 % Thermo Couple for K  200/(2^16)
      0,           //16
      0,           //17
        };

       /// <summary>
       /// BitConverter uses the machine's byte order, which is little-endian on typical hardware,
       /// so bytes 0x34, 0x12 at index give 0x1234 = 4660. There must be two bytes from index to
       /// the end of the array, or it throws.
       /// </summary>
       public short BAToInt16(byte[] bytes, int index)
       {
           return BitConverter.ToInt16(bytes, index);
       }
    }
}
