/*
 * Turns USI piece letters into USIPiece values and defines small holders for engine info fields
 * (selective depth, time, string message) and for the command and error passed with engine events.
 */
using System;
using System.Xml.Serialization;

namespace ShogiGUI
{
    public static class USIPieceExtentions
    {
        private static readonly string PieceChar = ".PLNSGBRK";

        public static USIPiece PieceFromChar(char ch)
        {
            // The character's position in PieceChar is cast straight to USIPiece, so 'P' gives 1
            // and 'K' gives 8; only uppercase letters match, so 'p' yields NO_PIECE.
            int i = PieceChar.IndexOf(ch);
            if (i == -1) return USIPiece.NO_PIECE;
            return (USIPiece)i;
        }

    }



    public class USIInfoSelDepth
    {
        public int Depth;
        public USIInfoSelDepth(int depth) { Depth = depth; }
    }

    public class USIInfoTime
    {
        public int Time;

        public USIInfoTime(int time) { this.Time = time; }
    }

    public class USIInfoString
    {
        public String Message;
        public USIInfoString(String message) { this.Message = message; }
    }


    public class USIEngineEventArgs : EventArgs
    {
        public USIEngineCommand Command;
        public USIEngineError Error;

        public USIEngineEventArgs(USIEngineCommand command, USIEngineError err)
        {
            this.Command = command;
            this.Error = err;
        }

    }
}
