using System;

namespace ConverterProject.ConverterTools
{
    public class ProcessOutputArgs : EventArgs
    {
        public ProcessOutputArgs(string line)
        {
            Line = line;
        }

        /// <summary>
        /// One line that the converting process wrote.
        /// </summary>
        public string Line { get; private set; }
    }
}
