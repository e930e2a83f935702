/*
 * Small interfaces a coder can implement: report progress as input and output sizes, accept
 * decoder property bytes, take coder properties keyed by CoderPropID, and write its own properties
 * to a stream.
 */
using System;
using System.IO;

namespace SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(Int64 inSize, Int64 outSize);
    };

    public interface ISetDecoderProperties
    {
        void SetDecoderProperties(byte[] properties);
    }

    public interface ISetCoderProperties
    {
        void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
    }

    public interface IWriteCoderProperties
    {
        void WriteCoderProperties(System.IO.Stream outStream);
    }
}
