using System.Collections.Generic;
using Controllers;
using Models;
using UnityEngine;

namespace Models
{
	public class JsonMessageFactory
	{
		private GameManager _gameManager;

		public JsonMessageFactory()
		{ }

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		public object BuildMessage(string messageType, object data, object additionalData = null)
		{
            return null;
		}

		public object BuildMessageFromJson(Dictionary<string, object> parsedJson)
		{
		    return null;
		}
	}
}
