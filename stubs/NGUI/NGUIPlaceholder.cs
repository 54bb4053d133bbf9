// Small working replacement for the NGUI library (filled in by the NGUI work).
