/*
 * Holds a shared dynamic config and a status flag starting at 1.
 */
using UnityEngine;

namespace ValleTra.GlobalData{
	public class DynamicConfig  {

		public static qv_dynamic_config config;
        public static int status = 1;

	}
}
