/*
 * Holds one instance of each command, created once by InitializationComands. SetComand runs the
 * command chosen by its integer id. A new request is ignored while the current command reports
 * IsExecuting, and input controllers read IsExecutingComand to refuse card presses. Before
 * InitializationComands runs, every field is null, so SetComand runs nothing.
 */
using UnityEngine;
using Assets.Scripts.Model.Comand;
using Assets.Scripts.Model.Enums;

namespace Assets.Scripts.Controller
{
    public class ComandController : MonoBehaviour
    {
        private PassComand _passComand;
        private ShuffleComand _shuffleComand;
        private AutoFillComand _autoFillComand;
        private StartGameComand _startGameComand;
        private UndoComand _undoComand;
        private BaseComand _currentComand;
        private bool _isCommandCreated;

        public bool IsExecutingComand { get { return _currentComand != null && _currentComand.IsExecuting; } }

        // Выбираем команду и выполняем
        public void SetComand(int comandType)
        {
            if (IsExecutingComand)
            {
                return;
            }

            // The int is cast to ComandEnum. An unknown value returns null, and ExecuteComand then
            // skips it. The previous command is still replaced, so IsExecutingComand becomes
            // false.
            _currentComand = GetComand((ComandEnum)comandType);
            ExecuteComand();
        }

        // Выполняем текущую команду
        private void ExecuteComand()
        {
            if(_currentComand == null)
            {
                return;
            }

            _currentComand.Execute();
        }

        // Инициализация команд при создании игры
        public void InitializationComands()
        {
            // Later calls keep the existing instances, so each new game reuses the same command
            // objects.
            if (_isCommandCreated)
            {
                return;
            }

            _passComand = new PassComand();
            _shuffleComand = new ShuffleComand();
            _autoFillComand = new AutoFillComand();
            _startGameComand = new StartGameComand();
            _undoComand = new UndoComand();
            _isCommandCreated = true;
        }

        // Получаем нужную команду
        private BaseComand GetComand(ComandEnum comandType)
        {
            switch (comandType)
            {
                case ComandEnum.PassComand:
                    return _passComand;
                case ComandEnum.ShuffleComand:
                    return _shuffleComand;
                case ComandEnum.AutoFillComand:
                    return _autoFillComand;
                case ComandEnum.StartGameComand:
                    return _startGameComand;
                case ComandEnum.UndoComand:
                    return _undoComand;
                default:
                    return null;
            }
        }
    }
}
