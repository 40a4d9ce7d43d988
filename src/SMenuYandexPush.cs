/*
 * Declares a push contract exposing a token and an initializer, plus a config callback type.
 */
using UnityEngine;

public interface IYandexMetricaPush
{
	string Token { get; }
	void Initialize();
}

public delegate void ConfigUpdateHandler(YandexAppMetricaConfig config);
