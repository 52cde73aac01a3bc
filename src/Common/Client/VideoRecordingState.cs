namespace Common.Client
{
    /// <summary>
    /// State of the viewer's recording of the remote screen.
    /// </summary>
    public enum VideoRecordingState
    {
        NotRecording,
        Recording,
        Paused,
        Inactive,
        AttemptingToRecord,
        StoppingToRecord,
        Ready,
        RecordingInProgress
    }
}
