namespace L2DotNetLauncher.Patcher
{
    /// <summary>
    /// Defines what we can do with a Patcher Document
    /// </summary>
    public enum PatchingOperations
    {
        /// <summary>
        /// Nothing set 
        /// </summary>
        NotSet,
        /// <summary>
        /// Add the file
        /// </summary>
        Add,
        /// <summary>
        /// Delete the file 
        /// </summary>
        Delete,
        /// <summary>
        /// Register (usually used for DLLs/Activex)
        /// </summary>
        Register
    }
}
