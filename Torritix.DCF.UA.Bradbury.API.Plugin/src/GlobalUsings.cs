// The plugin logs through the update framework's logger (the agent framework's ILog shares its name), and
// classifies its telemetry by the transmission pipeline's data classes.
global using ILog = Torritix.Obviria.Logger.ILog;
global using DataClassificationId = Torritix.TechHub.Common.DataClassificationId;
