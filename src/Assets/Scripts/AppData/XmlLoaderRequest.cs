/*
 * Downloads text through Unity's WWW and passes the result to caller-supplied callbacks. Load
 * creates the request and stores the callbacks. StartLoad then starts a coroutine that yields
 * until the request ends, and Complete sends either the text or an error signal. The _isStartLoad
 * flag allows only one pending wait per component, and OnDestroy drops all references.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.AppData
{
    /// <summary>
    ///     Загружает XML файл по URL соединению.
    /// </summary>
    public class XmlLoaderRequest : MonoBehaviour
    {
        private WWW _httpResponse;
        /// <summary>
        /// True from coroutine start until Complete. If Load is called again meanwhile, the new
        /// request and callbacks are stored but no new wait starts. The running coroutine then
        /// reports its own request to the newer callbacks.
        /// </summary>
        private bool _isStartLoad;
        private Action<string> _onComplete;
        private Action _onError;

        private string _path = string.Empty;

        /// <summary>
        ///     Загружает содержимое XML файла по указанному URL и вызывает onComplete.
        /// </summary>
        /// <param name="path">
        ///     Путь для загрузки.
        /// </param>
        /// <param name="onComplete">
        ///     CallBack по завершению.
        /// </param>
        /// <param name="onError">
        ///     Ошибка загрузки.
        /// </param>
        public void Load(string path, Action<string> onComplete, Action onError = null)
        {
            // The WWW request begins as soon as it is constructed, even if the coroutine below
            // never starts.
            _httpResponse = new WWW(path);
            _onComplete = onComplete;
            _onError = onError;
            _path = path;
            StartLoad();
        }

        /// <summary>
        ///     Начинает загрузку.
        /// </summary>
        private void StartLoad()
        {
            // An inactive GameObject cannot start coroutines. Only Load calls StartLoad in this
            // class, so the request is not waited on here in that case.
            if (_isStartLoad || _httpResponse == null || !gameObject.activeInHierarchy) return;

            _isStartLoad = true;
            StartCoroutine(WaitForRequest(_httpResponse));
        }

        /// <summary>
        ///     Запуск асинхронного режима ожидания загрузки данных.
        /// </summary>
        /// <param name="www">
        ///     URL соединения для асинхронной загрузки.
        /// </param>
        /// <returns>
        ///     Возвращает IEnumerator для асинхронной загрузки.
        /// </returns>
        private IEnumerator WaitForRequest(WWW www)
        {
            // Yielding a WWW suspends the coroutine until the download finishes or fails.
            yield return www;
            Complete(www);
        }

        /// <summary>
        ///     Вызывает ошибку или возвращает содержимое загруженного файла.
        /// </summary>
        /// <param name="www">
        ///     URL соединения для асинхронной загрузки.
        /// </param>
        private void Complete(WWW www)
        {
            _isStartLoad = false;
            // A null error means success. The error callback takes no arguments, so the error text
            // is not passed on, and either callback may be null.
            if (ReferenceEquals(www.error, null))
            {
                if (_onComplete != null)
                {
                    _onComplete(www.text);
                }
            }
            else if (_onError != null)
            {
                _onError();
            }
        }

        public void OnDestroy()
        {
            _isStartLoad = false;
            _httpResponse = null;
            _onComplete = null;
            _onError = null;
        }
    }
}
