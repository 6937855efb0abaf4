// PostInstall imports this namespace of the shared library; none of its models is used by this library.
namespace ZenriVel.DotNetShared.AceSupport.Models { }
