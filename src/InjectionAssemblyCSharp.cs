/*
 * Finds the game folder beside or one level above this program, copies ONI.dll and the font file
 * into the game's data folders, then rewrites Assembly-CSharp-firstpass.dll in place with
 * Mono.Cecil. The rewrite prepends, to each matching method, IL that calls
 * OniTanslateCore.LoadFont and stores the result in the TMP_Text field m_fontAsset. Methods
 * already patched are skipped, so rerunning is harmless.
 */
using Mono.Cecil;
using Mono.Cecil.Cil;
using ONI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ONIStandaloneInjection
{
    internal class InjectionAssemblyCSharp
    {
        public void Injection()
        {
            // Candidate folders relative to the base directory, tried in order; the first holding
            // the executable wins.
            var paths = new List<string>
            {
                @".\",
                @"..\"
            };
            var curpath = AppDomain.CurrentDomain.BaseDirectory;

            var oniPath = default(string); // will be .exe location
            foreach (var path in paths)
            {
                var file = Path.Combine(curpath, path, "OxygenNotIncluded.exe");
                if (File.Exists(file)) { oniPath = Path.Combine(curpath, path); break; }
            }
            // Stops before copying anything if neither folder has the executable.
            if (null == oniPath) { Console.WriteLine("错误.找不到ONI"); return; }

            var managePath = Path.Combine(oniPath, "OxygenNotIncluded_Data" + @"\Managed\");
            // The true flag overwrites earlier copies, so reruns replace them.
            File.Copy(Path.Combine(curpath, "ONI.dll"), Path.Combine(managePath, "ONI.dll"), true);
            File.Copy(Path.Combine(curpath, "font"), Path.Combine(oniPath, @"OxygenNotIncluded_Data\StreamingAssets\", "font"), true);

            Directory.SetCurrentDirectory(managePath); // now manage is path is current path
            Firstpass(managePath);
        }
        private void Firstpass(string path)
        {
            var aspath = Path.Combine(path, "Assembly-CSharp-firstpass.dll");

            var ass = AssemblyDefinition.ReadAssembly(aspath);

            // Imports the parameterless LoadFont so the rewritten module can reference it.
            var loadfont = ass.MainModule.Import(typeof(OniTanslateCore).GetMethod("LoadFont", Type.EmptyTypes));

            var TMPTextTypeDefinition = ass.MainModule.Types.First(s => (s.Name == "TMP_Text"));

            var fldfontAsset = TMPTextTypeDefinition.Fields.First(f => (f.Name == "m_fontAsset"));

            var addSetmFontAsset = new HashSet<string> { "LoadFontAsset", "SetArraySizes", "GenerateTextMesh" };

            // Matches by name alone across all top-level types, not only TMP_Text.
            var callMths = ass.MainModule.Types.SelectMany(s => s.Methods).Where(w => addSetmFontAsset.Contains(w.Name));

            foreach (var mth in callMths)
            {
                var iLProcessor = mth.Body.GetILProcessor();
                // Short bodies are left alone.
                if (iLProcessor.Body.Instructions.Count <= 5) { continue; }
                // 第一个指令是ldarg.0,第二个指令是调用
                var secondIns = iLProcessor.Body.Instructions[1];
                if (secondIns.OpCode == OpCodes.Call)
                {
                    var mtr = (secondIns.Operand as MemberReference);
                    // A call to LoadFont as the second instruction marks an earlier patch.
                    if (mtr.FullName == loadfont.FullName)
                    {
                        continue; // 已经添加过了
                    }
                }
                var insFirst = iLProcessor.Body.Instructions[0];
                // Each insert goes before the original first instruction, giving ldarg.0, call,
                // stfld: this.m_fontAsset = LoadFont().
                iLProcessor.InsertBefore(insFirst, iLProcessor.Create(OpCodes.Ldarg_0));
                iLProcessor.InsertBefore(insFirst, iLProcessor.Create(OpCodes.Call, loadfont));
                iLProcessor.InsertBefore(insFirst, iLProcessor.Create(OpCodes.Stfld, fldfontAsset));
            }

            ass.Write(aspath);
        }
    }
}
