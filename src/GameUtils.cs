namespace ObraNor
{
    public static class GameUtils
    {
        /// <summary>
        /// Metres the HUD shows for one world unit.
        /// </summary>
        public const float ToCarMeters = 0.25f;
    }
}
