/*
 * Wallet values read from native memory sequentially; MarshalData copies the message and two
 * balance text pointers into strings.
 */
using System;
using System.Runtime.InteropServices;


namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_lanlario_wallet_account_info
    {
        public System.IntPtr msgPtr;
        public Int64 gold_balance;
        /// <summary>
        /// Unlike gold_balance, this and total_income arrive as text and need parsing before
        /// arithmetic.
        /// </summary>
        public System.IntPtr rmb_balancePtr;
        public System.IntPtr total_incomePtr;
        public String msg;
        public String rmb_balance;
        public String total_income;
        public void MarshalData()
        {
            msg = StringUtil.GetString(msgPtr);
            rmb_balance = StringUtil.GetString(rmb_balancePtr);
            total_income = StringUtil.GetString(total_incomePtr);
        }
    }
}
