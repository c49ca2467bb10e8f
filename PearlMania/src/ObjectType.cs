/*
 * Object kinds as fixed integer codes: pearl colours, their finishes, walls by shape, bounce and
 * size, then the bomb, reverse pearl, gravity well and none.
 */
#region Using Statements

#endregion

namespace PearlMania
{
    public enum ObjectType
    {
        /// <summary>
        /// The tutorial reads pearls 0 to 3 as a range, so this order matters.
        /// </summary>
        greenPearl = 0,
        purplePearl = 1,
        yellowPearl = 2,
        bluePearl = 3,
        greenFinish = 4,
        purpleFinish = 5,
        yellowFinish = 6,
        blueFinish = 7,
        wall_S = 8,
        wall_M = 9,
        wall_L = 10,
        wall_ultrabounce_S = 11,
        wall_ultrabounce_M = 12,
        wall_ultrabounce_L = 13,
        wall_round_S = 14,
        wall_round_M = 15,
        wall_round_L = 16,
        wall_ultrabounce_round_S = 17,
        wall_ultrabounce_round_M = 18,
        wall_ultrabounce_round_L = 19,
        bomb = 20,
        reversePearl = 21,
        gravityWell = 22,
        none = 23


    }

}
