/*
 * Describes a cached file or directory entry by timestamps, size and name, with a read-only
 * CleanName, deletion and an emptiness check.
 */
using System;

namespace IXVEVO.GARROLOR.Service.Utils
{
    public interface ICachedFile
    {
        DateTime Created { get; set; }
        DateTime LastAccessed { get; set; }

        bool IsDirectory { get; set; }
        long Length { get; set; }
        string Name { get; set; }

        string CleanName { get; }

        void Delete();

        bool DirectoryIsEmpty { get; }
    }
}
