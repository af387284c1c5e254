/*
 * Checks the setting of parameter properties, the registration of wrapper types and the writing of
 * recorded load failures, through the HostCoreServer loader API.
 */
using System;
using System.Diagnostics;
using System.IO;
using torneTec.HostCoreServer.AssemblyLoad;
using torneTec.HostCoreServer.AssemblyLoad.Debug;
using torneTec.HostCoreServer.AssemblyLoad.Diagnostic;
using Xunit;

namespace torneTec.HostCoreServer.Tests
{
    public class AssemblyLoadTests
    {
        [Fact]
        public void SetsParameterProperties()
        {
            Task task = new Task();
            Assert.True(PropertySetter.Set(task, ParameterCreator.Create.Add("name", "job").Add("count", 3).Finish));
            Assert.Equal("job", task.Name);
            Assert.Equal(3, task.Count);
        }

        [Fact]
        public void MissingOrMistypedRequiredParameterSetsNothing()
        {
            Task task = new Task();
            Assert.False(PropertySetter.Set(task, ParameterCreator.Create.Finish));
            // A null parameter set fails for Task but succeeds for Alpha.
            Assert.False(PropertySetter.Set(task, null));
            Assert.True(PropertySetter.Set(new Alpha(), null));
            // Without name the call fails. With name of the wrong type it also fails, and Count
            // stays 0 even though 3 is valid, so a failed call sets nothing.
            Assert.False(PropertySetter.Set(task, ParameterCreator.Create.Add("count", 3).Finish));
            Assert.False(PropertySetter.Set(task, ParameterCreator.Create.Add("name", 5).Add("count", 3).Finish));
            Assert.Equal(0, task.Count);
            // A count that cannot be converted still gives true but leaves Count at 0.
            Assert.True(PropertySetter.Set(task, ParameterCreator.Create.Add("name", "job").Add("count", "three").Finish));
            Assert.Equal(0, task.Count);
        }

        [Fact]
        public void RegistersWrapperTypes()
        {
            WrapperRegistry.Register(typeof(Alpha), typeof(Service));
            Assert.True(WrapperRegistry.WrapperRegisteredFor(typeof(Alpha)));
            // Registering a second wrapper for the same type throws instead of replacing the
            // first.
            Assert.Throws<InvalidOperationException>(() => WrapperRegistry.Register(typeof(Alpha), typeof(Beta)));
            WrapperRegistry.UnRegister(typeof(Alpha));
            Assert.False(WrapperRegistry.WrapperRegisteredFor(typeof(Alpha)));
        }

        [Fact]
        public void WritesRecordedLoadFailures()
        {
            string missing = Path.Combine(Path.GetTempPath(), "MissingPlugin.dll");
            // The failed load of the missing file is recorded, and its exception text is what the
            // last assertion expects to contain MissingPlugin.dll.
            Assert.False(AssemblyLoader.LoadInAppDomain(missing));
            DiagnosticInfo.OnTypeLoadException(new TypeLoadException("type marker"));
            DiagnosticInfo.OnAssemblyLoadExceptions(new BadImageFormatException("assembly marker"));

            StringWriter written = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(written);
            // The listener is removed in finally because Trace.Listeners is shared by the whole
            // process.
            Trace.Listeners.Add(listener);
            try
            {
                DiagnosticInfo.WriteDebugInfo();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            Assert.Contains("type marker", written.ToString());
            Assert.Contains("assembly marker", written.ToString());
            Assert.Contains("MissingPlugin.dll", written.ToString());
        }
    }
}
