/*
 * Exit callback receiving the exited Process and event arguments, the form
 * IProcessRunner.RunProcess takes.
 */
using System;
using System.Diagnostics;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    public delegate void RunTestProcessExitedHandler(Process sender, EventArgs e);
}
