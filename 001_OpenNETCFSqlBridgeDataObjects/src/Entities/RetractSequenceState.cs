/*
 * Declares an internal type for the retract sequence state. Its single member is a constructor
 * that forwards to StartSequenceState, which supplies all of its state and its byte layout.
 */
namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The retract sequence state: the same 68-byte record, built the same way, as StartSequenceState.
    /// </summary>
    class RetractSequenceState : StartSequenceState
    {
        /// <summary>
        /// Passes the thirty-one arguments straight to the base constructor in the same order,
        /// without validating or altering any. The signature must track StartSequenceState's
        /// exactly. A base parameter added or removed stops this from compiling, while two swapped
        /// shorts would compile and silently misplace values. The enables array goes to the base as
        /// the same reference the caller gave.
        /// </summary>
        public RetractSequenceState(short seqStateID, short seqState, short[] enables, short voltsCommand, short minVoltsCommand, short maxVoltsCommand, short trimCommand, short minTrimCommand, short maxTrimCommand, short currentCommand, short minCurrentCommand, short maxCurrentCommand, short wFSCommand, short minWFSCommand, short maxWFSCommand, short inductanceCommand, short minInductanceCommand, short maxInductanceCommand, short sharpArcCommand, short minSharpArcCommand, short maxSharpArcCommand, bool rampTimeOrRate, short rampUp, short rampDown, short minRetractCommand, short maxRetractCommand, short timeout, short minTimeout, short maxTimeout, short scheduleIn, short scheduleOut)
            : base(seqStateID, seqState, enables, voltsCommand, minVoltsCommand, maxVoltsCommand, trimCommand, minTrimCommand, maxTrimCommand, currentCommand, minCurrentCommand, maxCurrentCommand, wFSCommand, minWFSCommand, maxWFSCommand, inductanceCommand, minInductanceCommand, maxInductanceCommand, sharpArcCommand, minSharpArcCommand, maxSharpArcCommand, rampTimeOrRate, rampUp, rampDown, minRetractCommand, maxRetractCommand, timeout, minTimeout, maxTimeout, scheduleIn, scheduleOut)
        {
        }
    }
}
