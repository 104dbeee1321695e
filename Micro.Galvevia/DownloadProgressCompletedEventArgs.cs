/*
 * Event data for a finished download: its bytes and their content type.
 */
using System;

public class DownloadProgressCompletedEventArgs : EventArgs
{
    public byte[] DataArray { get; set; }

    public string ContentType { get; set; }
}
