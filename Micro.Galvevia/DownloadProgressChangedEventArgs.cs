/*
 * Event data that pairs a download percentage with a byte array.
 */
using System;

public class DownloadProgressChangedEventArgs : EventArgs
{
    public double Percentage { get; set; }

    public byte[] DataArray { get; set; }
}
