CREATE TABLE configuration (key TEXT NOT NULL, value TEXT);

CREATE TABLE users (username TEXT PRIMARY KEY, first TEXT, last TEXT);

CREATE TABLE columns (id INTEGER PRIMARY KEY, articles_list INTEGER);

CREATE TABLE articles (
    id           INTEGER PRIMARY KEY,
    column_id    INTEGER,
    title        TEXT,
    text         TEXT,
    author       TEXT,
    author_alias TEXT,
    date         DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    show_title   INTEGER,
    show_author  INTEGER,
    show_date    INTEGER,
    published    INTEGER NOT NULL DEFAULT 1,
    read_count   INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE contact_categories (
    id            INTEGER PRIMARY KEY,
    email         TEXT,
    address       TEXT,
    city          TEXT,
    state         TEXT,
    postal        TEXT,
    country       TEXT,
    telephone     TEXT,
    fax           TEXT,
    website       TEXT,
    formatemail   INTEGER,
    formatwebsite INTEGER
);

CREATE TABLE contacts (
    id        INTEGER PRIMARY KEY,
    name      TEXT,
    alias     TEXT,
    category  INTEGER NOT NULL DEFAULT -1,
    published INTEGER,
    image     TEXT,
    position  TEXT,
    email     TEXT,
    semail    INTEGER,
    address   TEXT,
    city      TEXT,
    state     TEXT,
    postal    TEXT,
    country   TEXT,
    telephone TEXT,
    fax       TEXT,
    skype     TEXT,
    twitter   TEXT,
    facebook  TEXT,
    linkedin  TEXT,
    website   TEXT,
    sform     INTEGER,
    other     TEXT,
    sort1     TEXT,
    sort2     TEXT,
    sort3     TEXT,
    date      TEXT DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE contact_form (
    name        TEXT,
    email       TEXT,
    subject     TEXT,
    message     TEXT,
    button      TEXT,
    banemails   TEXT,
    banSubjects TEXT,
    banMessages TEXT,
    emailCheck  INTEGER
);

CREATE TABLE pages (id INTEGER PRIMARY KEY, title TEXT, long_title TEXT, text TEXT, permission TEXT);

CREATE TABLE custom_pages (id INTEGER PRIMARY KEY, title TEXT, text TEXT, show_title INTEGER, permission TEXT);

CREATE TABLE web_users (username TEXT PRIMARY KEY, password TEXT NOT NULL, group_id TEXT NOT NULL);

CREATE TABLE news (id INTEGER PRIMARY KEY, title TEXT, text TEXT);
