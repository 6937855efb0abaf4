/*
 * Lists two evaluation limits: a trial counted in days, or runtime counted in minutes.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

#nullable enable

namespace License;

internal enum EvaluationType
{
	Trial_Days,
	Runtime_Minutes
}
