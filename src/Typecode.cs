/*
 * Two sets of numeric codes. ImageIdxMain has the values 0 and 1. LANNOTRA_TypeCode gives range
 * and counter-mode names single-byte codes: 0x00 to 0x0D, then 0x1A, then 0x50 to 0x56.
 */
namespace WF2KUtility    
{
    public enum ImageIdxMain
    {
        Computer = 0,
        WFIO = 1
    }
    public enum LANNOTRA_TypeCode
    {
        _n15mV_p15mV = 0x00,
        _n50mV_p50mV = 0x01,
        _n100mV_p100mV = 0x02,
        _n500mV_p500mV = 0x03,
        _n1V_p1V = 0x04,
        _n2p5V_p2p5V = 0x05,
        CODE_10_AMP = 0x06,
        CODE_DFCV_20_MA = 0x07,
        CODE_DF_70_V = 0x08,
        CODE_DF_80_V = 0x09,
        CODE_DF_150_V = 0x0A,
        CODE_DF_300_V = 0x0B,
        CODE_DF_600_V = 0x0C,
        CODE_DF_10_AMP = 0x0D,
        CODE_S_MA_CUR = 0x1A,
        _Up = 0x50,
        _Frequency = 0x51,
        _Cnt_With_Bettery_Backup = 0x52,
        _Encoder = 0x53,
        _Up_Down = 0x54,
        _Pulse_Direction = 0x55,
        _AB_Phase = 0x56
    }
}
