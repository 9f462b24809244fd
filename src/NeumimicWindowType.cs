/*
 * Lists the screens in three groups: mode selection and the Kinect error, then the patient's
 * windows, then the therapist's; a window changes screen by passing one of these to
 * App.SwitchWindow.
 */
namespace GalriZa
{
    /// <summary>
    /// The windows App.SwitchWindow can switch to.
    /// </summary>
    public enum NeumimicWindowType
    {
        NeumimicModeSelection,
        KinectConnectionError,
        PatientMain,
        PatientSelectExercise,
        PatientExercise,
        PatientCurrentPerformanceReview,
        PatientInstructions,
        TherapistMain,
        TherapistCreateFiles,
        TherapistRecordMode,
        TherapistRecord,
        TherapistExerciseFiles,
        TherapistPerformanceFiles,
        TherapistReviewPerformance
    }
}
