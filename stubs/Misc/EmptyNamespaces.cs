/*
 * Stands in for SimpleJSON and XInputDotNetPure: the scripts only name them in `using` lines, so
 * the namespaces are empty.
 */
namespace SimpleJSON { }

namespace XInputDotNetPure { }
