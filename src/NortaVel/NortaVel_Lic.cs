/*
 * License object that the commands and panel check; IsActive returns true, so those checks always
 * pass.
 */
using License;
using Library;
using ZWLibrary;

namespace NortaVel
{
	public class NortaVel_License : ILicense
	{
        public NortaVel_License() {
        }

        public override bool IsActive() {
            return true;
		}
	}

}
