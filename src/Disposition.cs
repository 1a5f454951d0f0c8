/*
 * Enumerates two content dispositions: attachment and inline.
 */
using ServiceStack.DataAnnotations;
using ServiceStack.Validation;
namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Content disposition
    /// </summary>
    public enum Disposition
    {
        /// <summary>
        /// Value zero, so the enum's default.
        /// </summary>
        attachment,
        inline
    }
}
