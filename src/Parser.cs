/// <summary>
/// 
/// This class mimics the operation of the Marvell state machine to decode io packets from a USB or Virtual COM port connection to the Android based application on the Flea or Chameleon.
/// 
/// </summary>




namespace ChameleonBAG
{
    /// <summary>
    /// Byte-at-a-time decoder for frames of the form 0x11 0x12, an ID byte, the payload, then 0x11
    /// 0x13. Inside the payload a literal 0x11 is sent as 0x11 0x14.
    /// </summary>
    class Parser
    {

        /// <summary>
        /// Define the internal state machine states for decoding.
        /// </summary>
        const int START = 0x01;
        const int TRIGGER1 = 0x02;
        const int TRIGGER2 = 0x03;
        const int ID_EXCEPTION = 0x04;
        const int ID = 0x05;
        const int ENDTRIGGER1 = 0x06;
        const int COMPLETE = 0x07;


        /// <summary>
        /// Define the maximum length of the record.
        /// </summary>
        const int MAXRECLEN = 0x1000;


        /// <summary>
        /// Define a data buffer for input data.
        /// </summary>
        public byte[] RecordData = new byte[MAXRECLEN];
        public uint RecordLength = 0;
        public byte RecordID;
        /// <summary>
        /// Holds one of the state constants above; any fall back to START clears the buffer through
        /// Reset.
        /// </summary>
        int RecordState = START;

        /// <summary>
        /// Define a data buffer for encoding a record.
        /// </summary>
        public byte[] RecordOut = new byte[MAXRECLEN];
        public uint RecordOutLength;


        public Parser()
        {
            Reset();
        }




        public void Reset()
        {
            RecordState = START;
            RecordLength = 0;
            // The buffer is zeroed on every reset, so stale bytes never remain past RecordLength.
            for (short i = 0; i < MAXRECLEN; i++)
                RecordData[i] = 0;

        }

        /// <summary>
        /// Perform the decoding process based on one byte of input.
        /// </summary>
        /// <param name="data">Data to be processed.</param>
        public int Process(byte data)
        {

            switch (RecordState)
            {
                case START: //Trigger
                    {
                        if (data == 0x11)
                            RecordState = TRIGGER1;
                        break;
                    }
                case TRIGGER1:
                    {
                        if (data == 0x12)
                            RecordState = TRIGGER2;
                        else
                            RecordState = START;
                        break;
                    }
                case TRIGGER2:
                    {
                        RecordID = data;
                        // An ID of 0x11 must itself be escaped, so the next byte has to be 0x14.
                        if (RecordID == 0x11)
                            RecordState = ID_EXCEPTION;
                        else
                            RecordState = ID;
                        break;
                    }
                case ID_EXCEPTION:
                    {
                        if (data == 0x14)
                            RecordState = ID;
                        else
                            RecordState = START;
                        break;
                    }
                case ID:
                    {
                        // A 0x11 here is either the end marker or the start of an escape; it is
                        // decided by the following byte.
                        if (data == 0x11)
                            RecordState = ENDTRIGGER1;
                        else if (RecordLength < MAXRECLEN)
                            RecordData[RecordLength++] = data;
                        else
                            RecordState = START;
                        break;
                    }
                case ENDTRIGGER1:
                    {

                        if (data == 0x13)
                            RecordState = COMPLETE;
                        else if (data == 0x14 && RecordLength < MAXRECLEN)
                        {
                            RecordState = ID;
                            RecordData[RecordLength++] = 0x11;
                        }
                        else
                            RecordState = START;
                        break;
                    }
                default: break;
            }

            // Any malformed sequence lands here and discards the partial record.
            if (RecordState == START)
                Reset();
            return 0;
        }

        /// <summary>
        /// True only until the next Process call or Reset; callers must read RecordData first.
        /// </summary>
        public bool RecordComplete()
        {
            if (RecordState == COMPLETE)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds a frame without an ID byte. Each 0x11 doubles in size, so inlen plus 4 plus the
        /// number of 0x11 bytes must fit in MAXRECLEN.
        /// </summary>
        public void Format(byte[] inrec, uint inlen)
        {
            uint i = 0;


            RecordOut[i++] = 0x11;
            RecordOut[i++] = 0x12;

            for (uint j = 0; j < inlen; j++)
            {
                if (inrec[j] == 0x11)
                {
                    RecordOut[i++] = 0x11;
                    RecordOut[i++] = 0x14;
                }
                else
                    RecordOut[i++] = inrec[j];
            }

            RecordOut[i++] = 0x11;
            RecordOut[i++] = 0x13;

            RecordOutLength = i;
        }
    }
}
