/// <summary>
/// A method handed on to run later, such as the reward of a finished ad.
/// </summary>
public delegate void CallbackFunction();
