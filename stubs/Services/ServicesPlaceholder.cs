// Plain stand-ins for outside services (filled in by the platform work).
