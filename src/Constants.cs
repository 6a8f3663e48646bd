namespace LOTR_The_battles
{
    /// <summary>
    /// Counts size the unit arrays. Factors scale mesh 0's bounding radius.
    /// </summary>
    class Constants
    {
        public const int NumSolB = 3;
        public const int NumSolG = 3;

        public const int NumTroll = 3;

        public const float playerBSS = 10;
        public const float urukBSS = 10;
        public const float ViewBSS = 1000;
        public const float SeeBSS = 500;
        public const float rohBSS = 10;
        public const float troBSS = 120;
    }
}
