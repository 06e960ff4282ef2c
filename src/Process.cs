using System;
using System.Threading;
using System.IO;

namespace ChameleonBAG
{
	/// <summary>
	/// Runs a conversion on a worker thread. The UI polls GetPercentComplete, Complete and Abend
	/// and may call Cancel.
	/// </summary>
	class Process
	{
		string InFile, OutFile;
		FileStream input, output;
		BinaryReader reader;
		StreamWriter writer;
		bool ShuttingDown;
		public long BytesRead;
		public long TotalBytes;
		byte[] buffer = new byte[1024];
		bool Completed, Cancelled;
		public uint SelectionKey;
		public string Delimiter = "\t";

		Thread t;
		byte id;
		uint length;

		public Process( string inf, string outf )
		{
			InFile = inf;
			OutFile = outf;
		}

		public void Start()
		{
			// Files are opened on the calling thread so open errors reach the caller; the output
			// file is overwritten.
			input = new FileStream(InFile, FileMode.Open, FileAccess.Read);
            reader = new BinaryReader( input );
            try
            {
                output = new FileStream( OutFile, FileMode.Create, FileAccess.Write);
            }
            catch
            {
                reader.Close();
                throw;
            }
            writer = new StreamWriter( output );
			BytesRead = 0;
            Completed = false;
            Cancelled = false;

			t = new Thread( new ThreadStart( this.ProcessThread ) );
            t.Start();
		}

		public void ProcessThread()
		{
			// BAG is static, so the selection is copied into it before any record is decoded.
			BAG.Delimiter = Delimiter;
			BAG.SelectionKey = SelectionKey;
			// No noise reading has come yet, so SNR prints N/A until one does.
			BAG.InitializeNoiseData();

			TotalBytes = input.Length;

			// write the header
            if( ( SelectionKey & BAG.SK_HEADER ) > 0 )
            {
                writer.WriteLine( BAG.CreateHeaderString() );
            }

			// Each record is a one-byte id, a two-byte little-endian length, then length bytes.
			// Reading past the end throws, which is how the loop ends normally; any other error
			// before the last record ends it as aborted.
			while( !ShuttingDown )
			{
				try
				{
                    id = reader.ReadByte();
                    BytesRead++;
                    length = reader.ReadUInt16();
                    BytesRead += 2;
                    buffer = reader.ReadBytes((int)length);
                    length = (uint)buffer.Length;
                    BytesRead += length;
                    if (BAG.ProcessRecord(id, buffer, length) > 0)
                    {
                        writer.WriteLine(BAG.OutputString);
                    }
                }
				catch( EndOfStreamException )
				{
					break;
				}
				catch( System.Exception )
				{
					Cancelled = BytesRead < TotalBytes;
					break;
				}

			}
			// signal the file was abandoned
			if( ShuttingDown )
				Cancelled = true;

			// close handles
			try
			{
				reader.Close();
				writer.Close();
                input.Close();
                output.Close();
            }
			catch( System.Exception )
			{
				Cancelled = true;
			}

			// tell UI we're done
			Completed = true;
		}

		public ushort GetPercentComplete()
		{
            // Integer math truncates, e.g. 512 of 2048 bytes gives 25. An empty input file, or one
            // whose size the worker has not read yet, gives 0.
            if( TotalBytes == 0 )
                return 0;
            return ( (ushort)( BytesRead*100/TotalBytes ) );
        }

        public bool Complete()
		{
			return Completed;
		}

		public bool Abend()
		{
			return Cancelled;
		}
		
		public void Cancel()
		{
			ShuttingDown = true;
		}
	}
}
