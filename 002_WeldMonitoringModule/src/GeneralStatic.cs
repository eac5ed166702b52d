using System.Text;

namespace WeldMonitoringModule
{
    /// <summary>
    /// Rules shared by the handlers: who is logged in and may start parts, when the torch may be
    /// enabled, the PC client's version, and the default weld of a part that has none.
    /// </summary>
    public static class GeneralStatic
    {
        /// <summary>
        /// True when any login slot (1 to 4; slot 0 stays unused) is taken.
        /// </summary>
        public static bool AnyOneLoggedIn()
        {
            for (int i = 1; i < GlobalVariables.sUserLoginStruct.Length; i++)
            {
                if (GlobalVariables.sUserLoginStruct[i].bStatus)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The hour on a 24-hour clock: bAmPm 0 is AM (12 AM is 0), any other value PM (12 PM
        /// stays 12).
        /// </summary>
        public static ushort ConvertToMilitaryHour(byte bAmPm, ushort usHour)
        {
            if (bAmPm == 0)
            {
                return (ushort)(usHour == 12 ? 0 : usHour);
            }
            return (ushort)(usHour == 12 ? 12 : usHour + 12);
        }

        /// <summary>
        /// Writes the logged-in users to the debug output.
        /// </summary>
        public static void DebugMessageUsers()
        {
            for (int i = 1; i < GlobalVariables.sUserLoginStruct.Length; i++)
            {
                GlobalVariables.USER_LOGIN sUser = GlobalVariables.sUserLoginStruct[i];
                if (sUser.bStatus)
                {
                    string sName = sUser.bUserName == null ? "" : Encoding.UTF8.GetString(sUser.bUserName).TrimEnd('\0', ' ');
                    DebugMessage.DebugMsg("WMM:User " + i + " " + sName + " level " + sUser.uiAccessLevel + " role " + sUser.bRole + "\r\n");
                }
            }
        }

        /// <summary>
        /// May parts be started and ended now: always, unless part start access is on
        /// (AS2_ENABLE_PART_START_ACCESS); then only while a logged-in user's access level reaches
        /// the current part's access level. Without such a user the torch is held off for an
        /// invalid operator (INVALID_OPERATOR, reported as WMM state TriggerDisable) until a login
        /// with the access enables it (PossibleTorchEnableUserLogin).
        /// </summary>
        public static bool PartStartOperatorAccess()
        {
            if ((GlobalVariables.objActiveGeneralTable.bAdvanceSettings2 & GlobalVariables.AS2_ENABLE_PART_START_ACCESS) == 0)
            {
                return true;
            }
            for (int i = 1; i < GlobalVariables.sUserLoginStruct.Length; i++)
            {
                if (GlobalVariables.sUserLoginStruct[i].bStatus && GlobalVariables.sUserLoginStruct[i].uiAccessLevel >= GlobalVariables.objCurrentPart.usPartAccessLevel)
                {
                    return true;
                }
            }
            GlobalVariables.bTriggerDisableMinorState |= GlobalVariables.INVALID_OPERATOR;
            Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable, GlobalVariables.bTriggerDisableMinorState);
            GlobalVariables.objFaultReporting.DisableTorch(GlobalVariables.TORCH_DISABLE_OPERATOR_EVENT);
            return false;
        }

        /// <summary>
        /// May a PLC or PC client request enable the torch: not while the torch is held off for
        /// want of a logged-in user (AS_DISABLE_TORCH_ON_NO_USER), nor while button requests are
        /// barred (bButtonReportRequestDisable).
        /// </summary>
        public static bool PLC_RTA_ButtonRpt_RequestTriggerEnable()
        {
            if (GlobalVariables.bButtonReportRequestDisable)
            {
                return false;
            }
            if ((GlobalVariables.objActiveGeneralTable.bAdvanceSettings & GlobalVariables.AS_DISABLE_TORCH_ON_NO_USER) != 0 && !AnyOneLoggedIn())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// After a login: enables the torch when it was held off only for want of a logged-in
        /// (NO_USER_LOGGED_IN) or permitted (INVALID_OPERATOR) user; the caller then clears those
        /// reasons.
        /// </summary>
        public static void PossibleTorchEnableUserLogin()
        {
            byte bUserReasons = GlobalVariables.INVALID_OPERATOR | GlobalVariables.NO_USER_LOGGED_IN;
            if ((GlobalVariables.bTriggerDisableMinorState & bUserReasons) != 0 && (GlobalVariables.bTriggerDisableMinorState & ~bUserReasons) == 0)
            {
                GlobalVariables.objFaultReporting.EnableTorch();
            }
        }

        /// <summary>
        /// Gives the current part, when it has no welds, one default weld (ID and number 1) with
        /// one default schedule.
        /// </summary>
        public static void TemporaryWeldandSchedule()
        {
            if (GlobalVariables.objCurrentPart.lWeldList.Count == 0)
            {
                Weld objWeld = new Weld();
                objWeld.InitToDefaults();
                WeldSchedule objSchedule = new WeldSchedule();
                objSchedule.InitToDefaults();
                objWeld.lScheduleList.Add(objSchedule);
                GlobalVariables.objCurrentPart.lWeldList.Add(objWeld);
            }
        }

        /// <summary>
        /// True when the PC client's reported version (sCPReceivedVersionStruct) is at least
        /// usMinVersion: major, minor, revision, minor revision.
        /// </summary>
        public static bool ValidateWMMVersion(ushort[] usMinVersion)
        {
            GlobalVariables.VERSION_STRUCT sVersion = GlobalVariables.sCPReceivedVersionStruct;
            ushort[] usVersion = { sVersion.bVersionMajor, sVersion.bVersionMinor, sVersion.bRevisionMajor, sVersion.uiRevisionMinor };
            for (int i = 0; i < usVersion.Length; i++)
            {
                if (usVersion[i] != usMinVersion[i])
                {
                    return usVersion[i] > usMinVersion[i];
                }
            }
            return true;
        }
    }
}
