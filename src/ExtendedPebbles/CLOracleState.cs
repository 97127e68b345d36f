namespace Desiccation.ExtendedPebbles
{
    /// <summary>
    /// The CL oracle's state kept in the save's Desiccation record.
    /// </summary>
    public class CLOracleState
    {
        public bool isDebugState;
        public SlugcatStats.Name saveStateNumber;

        public CLOracleState(bool isDebugState, SlugcatStats.Name saveStateNumber)
        {
            this.isDebugState = isDebugState;
            this.saveStateNumber = saveStateNumber;
        }
    }
}
