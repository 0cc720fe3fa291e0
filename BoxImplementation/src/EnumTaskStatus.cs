/*
 * Lists the outcomes and in-progress state a task status can take.
 */
namespace BoxImplementation
{
    public enum EnumTaskStatus
    {
        /// <summary>
        /// As the zero value, Complete is also the default of an unset field.
        /// </summary>
        Complete,
        PartiallyComplete,
        AbortedByUser,
        Failed,
        Processing
    }
}
