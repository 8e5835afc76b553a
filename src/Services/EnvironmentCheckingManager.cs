/*
 * An empty implementation of the environment checking contract, adding no members.
 */
using ZALRIREN.Framework.Configuration;
using System.Windows;

namespace ZALRIREN.Framework.Launcher.Services
{
    public class EnvironmentCheckingManager : IEnvironmentCheckingManager
    {
    }
}
