/*
 * Builds an editor-side dependency table from two asset lists. OnEnable also runs from an
 * inspector button. For each listed component script, it finds the type with the same name in this
 * assembly or in an assembly that references it. It then marks whether that type carries
 * ProjectInject or SceneInject. Listed data assets are copied straight into dataDependencies. Both
 * result lists are rebuilt on every run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

using Brisanor.Extensions.Initializer;
using Sirenix.OdinInspector;

using Object = UnityEngine.Object;


[ExecuteInEditMode, CreateAssetMenu()]
public class AllDependencies : ScriptableObject{

    [ReadOnly, AssetList(Path = "/[Brisanor]/Core/Patterns/Components", AutoPopulate = true, CustomFilterMethod = "PopulateScripts")]
    public List<Object> allComponents = new List<Object>();

    [ReadOnly, AssetList(Path = "/[Brisanor]/Core/Patterns/Data", AutoPopulate = true, CustomFilterMethod = "PopulateScripts")]
    public List<Object> allData = new List<Object>();

    [TableList]
    public List<DATASetup> componentDependencies = new List<DATASetup>();

    [ReadOnly]
    public List<Object> dataDependencies = new List<Object>();

    /// <summary>
    /// This is the filter for both asset lists. Only assets that are TextAsset instances are kept,
    /// and MonoScript assets qualify because they derive from TextAsset.
    /// </summary>
    public bool PopulateScripts(Object txt) => txt is TextAsset;

    [Button()]
    public void OnEnable(){
        // Types are looked up in this script's assembly and in those built on it, where every
        // script that carries the inject attributes lives.
        var asm = GetType().Assembly;
        var assemblyTypes = AppDomain.CurrentDomain.GetAssemblies()
            .Where(x => x == asm || x.GetReferencedAssemblies().Any(y => y.FullName == asm.FullName))
            .SelectMany(x => x.GetTypes()).ToArray();

        // New lists are assigned instead of appended to, so repeated enables never duplicate
        // entries. Any hand edits to these lists are discarded.
        componentDependencies = new List<DATASetup>();
        dataDependencies = new List<Object>();

        foreach (var _type in allComponents){
            var setup = new DATASetup(_type);
            componentDependencies.Add(setup);

            // The match is by simple type name only, and the first match across all scanned
            // assemblies wins. First throws if an asset's name matches no type.
            var currentType = assemblyTypes.First(x => x.Name == _type.name);

            // ProjectInject is checked first, so a type carrying both attributes is marked project
            // only.
            if (currentType.GetCustomAttributes(true).Any(x => x.GetType().Equals(typeof(ProjectInject)))){
                setup.project = true;
            }
            else if (currentType.GetCustomAttributes(true).Any(x => x.GetType().Equals(typeof(SceneInject)))){
                setup.scene = true;
            }
        }

        foreach (var _type in allData){
            dataDependencies.Add(_type);
        }
    }
}

namespace Brisanor.Extensions.Initializer { 
    [Serializable]
    public class DATASetup{
        [ReadOnly]
        [TableColumnWidth(175)]
        public Object dependencie;
        [ReadOnly]
        public bool scene;
        [ReadOnly]
        public bool project;
        [ReadOnly]
        public bool multiple;


        /// <summary>
        /// All flags start false, and OnEnable sets at most one of scene or project.
        /// </summary>
        public DATASetup(Object _dependencie){
            this.dependencie = _dependencie;
        }
        
    }
}
