/*
 * Maps each resource producer type to the config name of its template, then looks the template up
 * in the shared ModelsManager data. Init must run first, because GetTemplate indexes the name map
 * that it builds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
	public class ResourceProducerTemplatesPool
	{
	    private Dictionary<ResourceProducerType, string> _templateNames;

        public ResourceProducerTemplatesPool()
        {
            
        }
	    public void Init()
	    {
	        FillNames(); 
	    }

	    private void FillNames()
	    {
	        _templateNames = new Dictionary<ResourceProducerType, string>();

	        _templateNames[ResourceProducerType.Tree] = "tree";
            _templateNames[ResourceProducerType.WoodLogs] = "wood_logs";
            _templateNames[ResourceProducerType.Stone] = "stone";
            _templateNames[ResourceProducerType.SandStone] = "sand_stone";
            _templateNames[ResourceProducerType.MetalOreStone] = "metal_ore_stone";
            _templateNames[ResourceProducerType.SulfurOreStone] = "sulfur_ore_stone";
            _templateNames[ResourceProducerType.ClayStone] = "clay_stone";            

	    }

        public ProducerTemplate GetTemplate(ResourceProducerType resourceProducerType)
        {
            // Two lookups, type to name and then name to template. A type not listed in FillNames
            // throws KeyNotFoundException at the first lookup.
            return Controllers.ModelsManager.ModelsData.ProducerTemplates[_templateNames[resourceProducerType]];
        }
    }
}
