/*
 * Declares a parameterless callback for the end of plot playback.
 */
namespace Scripts.Com.Game.Module.Plot
{
	public delegate void PlotPlayEnd();
}
