/*
 * Maps each animal type to its template name and looks the template up in the Animals reference.
 */
using System.Collections.Generic;
using Controllers.World.Spawn;

namespace Models
{
	public class AnimalTemplatesPool
	{
		private Dictionary<AnimalType, string> _templateNames;

		public void Init()
		{
			_templateNames = new Dictionary<AnimalType, string>();

			_templateNames[AnimalType.Bear] = "bear";
			_templateNames[AnimalType.Boar] = "boar";
			_templateNames[AnimalType.Deer] = "deer";
			_templateNames[AnimalType.Rabbit] = "rabbit";
		}

		public AnimalTemplate GetTemplate(AnimalType animalType)
		{
			return Controllers.ModelsManager.ModelsData.AnimalTemplates[_templateNames[animalType]];
		}
	}
}
