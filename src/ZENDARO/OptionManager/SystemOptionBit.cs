namespace OptionManager
{
    //the 331L ROOption Chinese Only is a 1, so we define all the options
    //to start at the same byte, this is also how the mask applies
    //all 331L options are first positions, but that might change
    public enum SystemOptionBit
    {
        //not a real value should be user created if none is applied to the model type (e.g. 331L)
        NoOptions = 0x0,

        MaxFreq8GHz_708 = 0x80,
        MaxFreq14GHz_714 = 0x81,
        MaxFreq20GHz_720 = 0x82,
        MaxFreq30GHz_730 = 0x83,
        MaxFreq40GHz_740 = 0x84,
        VnaTwoPort_440 = 0x88,
        TimeDomain_2 = 0x89,
        VVM_441 = 0x8A,
        ChineseOnly_101 = 0x8B,
        MaxFreq4GHz_704 = 0x8C,
        MaxFreq6GHz_706 = 0x8D,
        FactoryMode = 0x8E,
        LowpassTimeDomain = TimeDomain_2,
        TimeDomainOption = TimeDomain_2,
        Vna2x = VnaTwoPort_440,
        F4Language = 0x8F
    }
}
