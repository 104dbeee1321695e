/*
 * Event data for a transfer in progress: byte counts in each direction, their totals, a
 * whole-number percentage and a caller-supplied state object.
 */
using System;

public class ProgressChangedEventArgs : EventArgs
{
    public long BytesReceived { get; set; }

    public long BytesSent { get; set; }

    public long TotalBytesToReceive { get; set; }

    public long TotalBytesToSend { get; set; }

    public int ProgressPercentage { get; set; }

    public object UserState { get; set; }

    /// <summary>
    /// Leaves every count and the percentage at zero and UserState null, for callers that set the
    /// properties afterwards.
    /// </summary>
    public ProgressChangedEventArgs()
    {
    }

    /// <summary>
    /// Assigns each argument to the property of the same position. The third argument,
    /// totalBytesToReceived, fills TotalBytesToReceive.
    /// </summary>
    public ProgressChangedEventArgs(long bytesReceived, long bytesSent, long totalBytesToReceived, long totalBytesToSend, int progressPercentage, object userState)
    {
        BytesReceived = bytesReceived;
        BytesSent = bytesSent;
        TotalBytesToReceive = totalBytesToReceived;
        TotalBytesToSend = totalBytesToSend;
        ProgressPercentage = progressPercentage;
        UserState = userState;
    }
}
