// Stand-in for java.io.FileInputStream (Java class library): a file opened for reading, closed with close().
using System;
using System.IO;

namespace java.io
{
    public class FileInputStream : FileStream
    {
        public FileInputStream(String name)
            : base(name, FileMode.Open, FileAccess.Read)
        {
        }

        public void close()
        {
            Close();
        }
    }
}
