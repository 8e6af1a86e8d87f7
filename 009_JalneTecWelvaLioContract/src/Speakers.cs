/*
 * Speaker and output-channel selection held as a flags value. The low bits each select one
 * channel, the named pairs combine two of them, and a higher range holds numbered layout codes.
 * Default and None are 0, and All, aliased by AllOutputs, sets every non-sign bit, so it contains
 * the bits of every other member.
 */
using System;

namespace JalneTec.WelvaLio.Contract
{
    [Flags]
    public enum Speakers
    {
        Default = 0,
        Mono_Channel1 = 0x0001,
        FrontLeft_Channel1 = 0x0010,
        FrontRight_Channel2 = 0x0020,
        RearLeft_Channel3 = 0x0040,
        /// <summary>
        /// 0x0041 sets the same bits as RearLeft_Channel3 (0x0040) plus Mono_Channel1 (0x0001).
        /// </summary>
        Center_Channel3 = 0x0041,
        RearRight_Channel4 = 0x0080,
        Center_Channel5 = 0x0100,
        LFE_Channel6 = 0x0200,
        RearCenterLeft_Channel7 = 0x0400,
        RearCenterRight_Channel8 = 0x0800,
        Front_Channel1and2 = FrontLeft_Channel1 | FrontRight_Channel2, // 0x0030,
        Rear_Channel3and4 = RearLeft_Channel3 | RearRight_Channel4, // 0x00c0,
        CenterLFE_Channel5and6 = Center_Channel5 | LFE_Channel6, // 0x0300
        RearCenter_Channel7and8 = RearCenterLeft_Channel7 | RearCenterRight_Channel8, // 0x0c00,
        None = Default,
        /// <summary>
        /// From here on, values step by 0x10000 as numbered codes rather than single bits, so
        /// SpeakerFrontLeft (0x30000) has the same bits as SpeakerLeft | SpeakerSideLeft.
        /// </summary>
        SpeakerLeft = 0x10000,
        SpeakerSideLeft = 0x20000,
        SpeakerFrontLeft = 0x30000,
        SpeakerFrontRight = 0x40000,
        SpeakerRearLeft = 0x50000,
        SpeakerRearRight = 0x60000,
        SpeakerCenter = 0x70000,
        SpeakerLFE = 0x80000,
        SpeakerBackLeft = 0x90000,
        SpeakerBackRight = 0xA0000,
        SpeakerFrontLeftPlusFrontRight = 0xB0000,
        SpeakerRearLeftPlusRearRight = 0xC0000,
        SpeakerCenterPlusLFE = 0xD0000,
        SpeakerBackLeftPlusBackRight = 0xE0000,
        AllSpeakers = 0xF0000,
        SpeakersAorB = 0x100000,
        SpeakersAandB = 0x110000,
        SpeakersABchained = 0x120000,
        SpeakersCandAB = 0x130000,
        SpeakersCorD = 0x140000,
        SpeakersCandD = 0x150000,
        SpeakersCDchained = 0x160000,
        SpeakersCandD_Eon = 0x170000,
        SpeakersCandD_Ewx = 0x180000,
        E_F_GH_chained = 0x190000,
        SpeakersGandH_Epq = 0x1A0000,
        SpeakersGandH_Epr = 0x1B0000,
        ABCDEFGH_chained = 0x1C0000,
        All = 0x7FFFFFFF,
        AllOutputs = All
    }
}
