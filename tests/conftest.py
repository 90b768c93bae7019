import os, signal, socket, subprocess, time

import pytest

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))


@pytest.fixture(scope='session')
def site():
    """Runs ./start for the whole test session and ends it, with all that it started, at the end."""
    server = subprocess.Popen([os.path.join(ROOT, 'start')], start_new_session=True)
    try:
        deadline = time.time() + 60
        for port in (1433, 9000, 8080):
            while True:
                try:
                    socket.create_connection(('127.0.0.1', port), 1).close()
                    break
                except OSError:
                    assert server.poll() is None and time.time() < deadline, './start did not open port %d' % port
                    time.sleep(0.5)
        yield 'http://127.0.0.1:8080'
    finally:
        os.killpg(server.pid, signal.SIGTERM)
        server.wait(30)
