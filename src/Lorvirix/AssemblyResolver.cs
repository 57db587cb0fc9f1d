/*
 * Loads missing assemblies at runtime from DLLs embedded as manifest resources in the executing
 * assembly. Activate and Deactivate attach or detach the AssemblyResolve handler under a lock. The
 * flag stops repeated calls from subscribing twice.
 */
using System;
using System.IO;
using System.Reflection;

namespace Lorvirix {
  static class AssemblyResolver {

    private static bool isActive;
    private static Object syncRoot = new Object();

    public static bool IsActive {
      get { return isActive; }
    }

    public static void Activate() {
      lock (syncRoot) {
        if (!isActive) {
          AppDomain.CurrentDomain.AssemblyResolve += HandleAssemblyResolve;
          isActive = true;
        }
      }
    }

    public static void Deactivate() {
      lock (syncRoot) {
        if (isActive) {
          AppDomain.CurrentDomain.AssemblyResolve -= HandleAssemblyResolve;
          isActive = false;
        }
      }
    }

    private static Assembly HandleAssemblyResolve(Object sender, ResolveEventArgs args) {
      Assembly res = null;
      AssemblyName requestedName = new AssemblyName(args.Name);
      Assembly executingAssembly = Assembly.GetExecutingAssembly();
      String[] manifestResourceNames = executingAssembly.GetManifestResourceNames();

      for (int i = 0; i < manifestResourceNames.Length; i++) {
        String resourceName = manifestResourceNames[i];
        
        // Matches by suffix, so a request for Foo also matches OtherFoo.dll. When several
        // resources match, each one is loaded and the last loaded is returned.
        if (resourceName.EndsWith(requestedName.Name + ".dll")) {
          using (Stream assemblyStream = executingAssembly.GetManifestResourceStream(resourceName)) {
            byte[] buffer = new byte[assemblyStream.Length];
            int readBytes = assemblyStream.Read(buffer, 0, buffer.Length);
            res = Assembly.Load(buffer);
          }
        }
      }

      // Stays null when no resource matched, so the runtime reports the load failure.
      return res;
    }

  }

}
