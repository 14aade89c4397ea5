/// <summary>
/// Names three output targets: none, the console, or a file.
/// </summary>
enum Output {none, console, file}
