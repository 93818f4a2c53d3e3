namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Turns a model output into the response of an API, with nothing kept between calls.
/// </summary>
public delegate TResponseOut OutputConverter<out TResponseOut, in TOutput>(TOutput output);
